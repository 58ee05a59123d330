/*
 * Keeps per-user dialog layout values (window size, position, maximized state, splitter position,
 * column widths, a view flag and the last import and export paths) plus two read-only application
 * values, all stored through the .NET settings framework. Each property reads or writes one named
 * entry through the base indexer and casts it to the property's type, so the key string must match
 * a declared setting. Every caller goes through the one shared instance returned by Default and so
 * sees the same values. User-scoped changes are written out only when Save is called on that
 * instance.
 */
namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
	internal sealed class AppSettings : global::System.Configuration.ApplicationSettingsBase
	{
		public AppSettings()
		{
		}

		private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e)
		{
		}

		private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e)
		{
		}

		/// <summary>
		/// Returns the instance created once when the type is initialized, never a new object, so a
		/// change made through it is visible to every other caller.
		/// </summary>
		public static global::Autodesk.AdvanceSteel.AutoConnectionConfig.AppSettings Default
		{
			get
			{
				return global::Autodesk.AdvanceSteel.AutoConnectionConfig.AppSettings.defaultInstance;
			}
		}

		/// <summary>
		/// The default string is returned as written until a user value is stored under this key.
		/// </summary>
		[global::System.Configuration.UserScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("[-]##%##Advance")]
		public string SelectedNodeFullPath
		{
			get
			{
				return (string)this["SelectedNodeFullPath"];
			}
			set
			{
				this["SelectedNodeFullPath"] = value;
			}
		}

		/// <summary>
		/// The framework converts the default text "740, 436" through the Size type converter,
		/// giving a width of 740 and a height of 436.
		/// </summary>
		[global::System.Configuration.UserScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("740, 436")]
		public global::System.Drawing.Size dlgSize
		{
			get
			{
				return (global::System.Drawing.Size)this["dlgSize"];
			}
			set
			{
				this["dlgSize"] = value;
			}
		}

		/// <summary>
		/// Integer defaults such as "204" are stored as text and parsed to int by the settings
		/// framework before the cast here.
		/// </summary>
		[global::System.Configuration.UserScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("204")]
		public int SplitterDistance
		{
			get
			{
				return (int)this["SplitterDistance"];
			}
			set
			{
				this["SplitterDistance"] = value;
			}
		}

		/// <summary>
		/// This key and the matching _JDS keys below are separate entries. This one defaults to 60
		/// while InputSetColumnWidth_JDS defaults to 150, so changing one never changes the other.
		/// </summary>
		[global::System.Configuration.UserScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("60")]
		public int InputSetColumnWidth
		{
			get
			{
				return (int)this["InputSetColumnWidth"];
			}
			set
			{
				this["InputSetColumnWidth"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("150")]
		public int InputCondsColumnWidth
		{
			get
			{
				return (int)this["InputCondsColumnWidth"];
			}
			set
			{
				this["InputCondsColumnWidth"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("100")]
		public int RuleColumnWidth
		{
			get
			{
				return (int)this["RuleColumnWidth"];
			}
			set
			{
				this["RuleColumnWidth"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("120")]
		public int ObjectOrderColumnWidth
		{
			get
			{
				return (int)this["ObjectOrderColumnWidth"];
			}
			set
			{
				this["ObjectOrderColumnWidth"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("90")]
		public int DefaultSettingsColumnWidth
		{
			get
			{
				return (int)this["DefaultSettingsColumnWidth"];
			}
			set
			{
				this["DefaultSettingsColumnWidth"] = value;
			}
		}

		/// <summary>
		/// With an empty default, the getter returns an empty string rather than null until a path
		/// has been stored, so an empty value means no path is saved yet.
		/// </summary>
		[global::System.Configuration.UserScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("")]
		public string ExportPath
		{
			get
			{
				return (string)this["ExportPath"];
			}
			set
			{
				this["ExportPath"] = value;
			}
		}

		/// <summary>
		/// Kept separately from ExportPath, so the last import and export locations are remembered
		/// independently.
		/// </summary>
		[global::System.Configuration.UserScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("")]
		public string ImportPath
		{
			get
			{
				return (string)this["ImportPath"];
			}
			set
			{
				this["ImportPath"] = value;
			}
		}

		/// <summary>
		/// An application-scoped setting has only a getter and cannot be changed per user. Its
		/// value comes from the application configuration or, failing that, this default.
		/// </summary>
		[global::System.Configuration.ApplicationScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("DataPath")]
		public string ASInstallRegValueName
		{
			get
			{
				return (string)this["ASInstallRegValueName"];
			}
		}

		/// <summary>
		/// The default ends with an empty DBQ= entry, so on its own this value is a prefix and not
		/// a complete connection string.
		/// </summary>
		[global::System.Configuration.ApplicationScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("DRIVER={Microsoft Access Driver (*.mdb, *.accdb)};UID=dbuser;PWD=;DBQ=")]
		public string ConnectionTemplate
		{
			get
			{
				return (string)this["ConnectionTemplate"];
			}
		}

		/// <summary>
		/// The default "0, 0" converts to a Point at the top-left corner of the screen.
		/// </summary>
		[global::System.Configuration.UserScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
		public global::System.Drawing.Point dlgLocation
		{
			get
			{
				return (global::System.Drawing.Point)this["dlgLocation"];
			}
			set
			{
				this["dlgLocation"] = value;
			}
		}

		/// <summary>
		/// Boolean defaults are parsed from the text "False", so a fresh user profile starts with
		/// this flag off.
		/// </summary>
		[global::System.Configuration.UserScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool dlgIsMaximized
		{
			get
			{
				return (bool)this["dlgIsMaximized"];
			}
			set
			{
				this["dlgIsMaximized"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool CurrentView
		{
			get
			{
				return (bool)this["CurrentView"];
			}
			set
			{
				this["CurrentView"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("150")]
		public int InputSetColumnWidth_JDS
		{
			get
			{
				return (int)this["InputSetColumnWidth_JDS"];
			}
			set
			{
				this["InputSetColumnWidth_JDS"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("150")]
		public int InputCondsColumnWidth_JDS
		{
			get
			{
				return (int)this["InputCondsColumnWidth_JDS"];
			}
			set
			{
				this["InputCondsColumnWidth_JDS"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("100")]
		public int RuleColumnWidth_JDS
		{
			get
			{
				return (int)this["RuleColumnWidth_JDS"];
			}
			set
			{
				this["RuleColumnWidth_JDS"] = value;
			}
		}

		[global::System.Configuration.UserScopedSettingAttribute]
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.Configuration.DefaultSettingValueAttribute("120")]
		public int DefaultCommentColumnWidth_JDS
		{
			get
			{
				return (int)this["DefaultCommentColumnWidth_JDS"];
			}
			set
			{
				this["DefaultCommentColumnWidth_JDS"] = value;
			}
		}

		/// <summary>
		/// Built once during type initialization. Synchronized returns a wrapper marked as
		/// synchronized, so property access goes through the base class's locking.
		/// </summary>
		private static global::Autodesk.AdvanceSteel.AutoConnectionConfig.AppSettings defaultInstance = (global::Autodesk.AdvanceSteel.AutoConnectionConfig.AppSettings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new global::Autodesk.AdvanceSteel.AutoConnectionConfig.AppSettings());
	}
}
