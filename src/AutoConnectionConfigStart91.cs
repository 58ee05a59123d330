/*
 * Gives a COM-visible entry point that receives a drawing path and kernel exchange object from the
 * host, then shows the configuration dialog as a modal child of the host window. After the dialog
 * closes, it keeps the form's exit status for the caller to read.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
	[ComVisible(true)]
	[Guid("EB357B58-7F58-4AF1-90A3-218C03719FFF")]
	public class AutoConnectionConfigStart91 : IAutoConnectionConfigStart
	{
		public AutoConnectionConfigStart91()
		{
		}

		public AstSTEELAUTOMATIONLib.AstDotNetExchangeUtilities KernelEvent
		{
			get
			{
				return this.m_KernelEvents;
			}
			set
			{
				this.m_KernelEvents = value;
			}
		}

		public string DwgFullPathName
		{
			get
			{
				return this.m_strDwgFullPathName;
			}
			set
			{
				this.m_strDwgFullPathName = value;
			}
		}

		public ExitStatus ExitStatus
		{
			get
			{
				return this.m_ExitStatus;
			}
			set
			{
				this.m_ExitStatus = value;
			}
		}

		public void RunDialog(IntPtr parentHWND)
		{
			dbReaderUtility.reopenDatabase();
			MainForm mainForm = new MainForm();
			mainForm.DwgFullPathName = this.DwgFullPathName;
			mainForm.KernelEvents = this.m_KernelEvents;
			// NativeWindow wraps the host's HWND so the dialog is owned by the host window. The
			// handle is released after the dialog closes so the wrapper stops holding it. The form
			// is disposed explicitly because closing a form shown with ShowDialog does not dispose
			// it.
			NativeWindow nativeWindow = new NativeWindow();
			nativeWindow.AssignHandle(parentHWND);
			mainForm.ShowDialog(nativeWindow);
			nativeWindow.ReleaseHandle();
			this.m_ExitStatus = mainForm.ExitStatus;
			mainForm.Dispose();
		}

		private string m_strDwgFullPathName;

		private ExitStatus m_ExitStatus;

		private AstSTEELAUTOMATIONLib.AstDotNetExchangeUtilities m_KernelEvents;
	}
}
