// A short stand-in of the host program: it does the host's part of opening the add-in's dialog
// for an open drawing, and no more.
using System;
using System.IO;
using System.Linq;
using Autodesk.AdvanceSteel.AutoConnectionConfig;

namespace HostProgram
{
    public static class Program
    {
        /// <summary>
        /// Usage: HostProgram.exe [drawing.dwg]
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            string dwgFullPathName = args.Length > 0 ? Path.GetFullPath(args[0]) : null;
            Console.WriteLine("ExitStatus " + Run(dwgFullPathName, new KernelEvents()));
        }

        /// <summary>
        /// Lays the data folder, registers the drawing's project database when it exists, then
        /// creates the add-in's class by its Guid and runs its dialog.
        /// </summary>
        public static ExitStatus Run(string dwgFullPathName, KernelEvents kernelEvents)
        {
            HostLibraries.DataFolder.Lay();
            string projectDatabase = DbTools.getProjectDatabasePath(dwgFullPathName);
            if (projectDatabase != null && File.Exists(projectDatabase))
                DbTools.registProject(projectDatabase);

            Guid clsid = new Guid("EB357B58-7F58-4AF1-90A3-218C03719FFF");
            Type type = typeof(IAutoConnectionConfigStart).Assembly.GetTypes().First(t => t.GUID == clsid);
            IAutoConnectionConfigStart addIn = (IAutoConnectionConfigStart)Activator.CreateInstance(type);
            addIn.DwgFullPathName = dwgFullPathName;
            addIn.KernelEvent = kernelEvents;
            addIn.RunDialog(IntPtr.Zero);
            return addIn.ExitStatus;
        }
    }
}
