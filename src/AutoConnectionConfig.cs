using System;

namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
	/// <summary>
	/// Depth of a node in MainForm's tree, as FillTreeView builds it: the root "[-]", a database
	/// node, a profile, a category and, in the joint settings view, a rule.
	/// </summary>
	public enum eTreeLevel
	{
		kRoot = 0,
		kGeneral = 1,
		kProfile = 2,
		kCategory = 3,
		kConfiguration = 4
	}

	/// <summary>
	/// How the dialog was left: OK, Cancel, or Use on a profile or category.
	/// </summary>
	public enum ExitStatus
	{
		eOk,
		eCancel,
		eUseConfiguration
	}

	/// <summary>
	/// The interface through which the host drives the dialog.
	/// </summary>
	public interface IAutoConnectionConfigStart
	{
		AstSTEELAUTOMATIONLib.AstDotNetExchangeUtilities KernelEvent { get; set; }

		string DwgFullPathName { get; set; }

		ExitStatus ExitStatus { get; set; }

		void RunDialog(IntPtr parentHWND);
	}
}
