// Stand-ins for small parts of the host program: its settings utilities (the data folder), its
// project registration, its help viewer and the kernel's exchange interfaces, which the host
// hands in and implements itself (stubs/HostProgram plays that side here).
using System;
using System.Windows.Forms;

namespace Autodesk.AdvanceSteel.ASSettings
{
    public static class ASSettingsUtils
    {
        /// <summary>
        /// The host's data folder: the HOST_DATA_PATH environment variable, else a folder of the
        /// user's local application data.
        /// </summary>
        public static string AdvanceSteelDataPath
        {
            get { return HostLibraries.DataFolder.Path; }
        }
    }
}

namespace Autodesk.AdvanceSteel.DotNetRoots
{
    public static class AstHelp
    {
        /// <summary>
        /// The host would open its help viewer at the topic; this stand-in says which.
        /// </summary>
        public static void showOnlineHelp(IWin32Window owner, string topic)
        {
            Console.WriteLine("Host help: topic " + topic);
        }
    }
}

namespace DSCROOTSCOMLib
{
    /// <summary>
    /// The host's project registration: the project database registered last is the one that
    /// eDatabase.kProject connects to.
    /// </summary>
    public class Project
    {
        public static string RegisteredPath { get; private set; }

        public void registProject(string databaseFullPathName)
        {
            RegisteredPath = databaseFullPathName;
        }
    }
}

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>
    /// The kernel's side of the dialog: applies a profile or category, and shows a rule's
    /// parameter pages on a filer.
    /// </summary>
    public interface AstDotNetExchangeUtilities
    {
        void OnUseProfile(int database, int profileKey);
        void OnUseCategory(int database, int categoryKey);
        IFiler GetFiler();
        void OnShowAutoConnectionSituationPages(IFiler filer, string ruleInternalName, bool readOnly);
    }

    /// <summary>
    /// A flat list of named values: getData(i) is a name at even i and its value at i + 1.
    /// </summary>
    public interface IFiler
    {
        void writeItem(int value, string name);
        void writeItem(double value, string name);
        void writeItem(string value, string name);
        void setItemAttr(int attribute, string name);
        int getItemAttr(string name);
        object getData(int index);
        int Length();
        int readVersion();
    }
}
