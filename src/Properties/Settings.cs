using Market_Customers.app_code.sync;
using System.CodeDom.Compiler;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;

namespace Market_Customers.Properties
{
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.13.0.0")]
	public sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());

		public static Settings Default => defaultInstance;

		[ApplicationScopedSetting]
		[DebuggerNonUserCode]
		[SpecialSetting(SpecialSetting.ConnectionString)]
		[DefaultSettingValue("Data Source=c:\\dbm\\market.db;Version=3;New=False;Compress=True;")]
		public string marketConnectionString
		{
			get
			{
				return (string)this["marketConnectionString"];
			}
		}

		[ApplicationScopedSetting]
		[DebuggerNonUserCode]
		[SpecialSetting(SpecialSetting.ConnectionString)]
		[DefaultSettingValue("Data Source=C:\\dbm\\market2.mdb")]
		public string marketConnectionString2
		{
			get
			{
				return (string)this["marketConnectionString2"];
			}
		}

		[ApplicationScopedSetting]
		[DebuggerNonUserCode]
		[SpecialSetting(SpecialSetting.ConnectionString)]
		[DefaultSettingValue("Data Source=c:\\dbm\\phone.db;Version=3;New=False;Compress=True;")]
		public string sqlite_connection
		{
			get
			{
				return (string)this["sqlite_connection"];
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("0")]
		public string mac_valid
		{
			get
			{
				return (string)this["mac_valid"];
			}
			set
			{
				this["mac_valid"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("0")]
		public string mac_block
		{
			get
			{
				return (string)this["mac_block"];
			}
			set
			{
				this["mac_block"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("Trail")]
		public string version_type
		{
			get
			{
				return (string)this["version_type"];
			}
			set
			{
				this["version_type"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("0")]
		public string mac
		{
			get
			{
				return (string)this["mac"];
			}
			set
			{
				this["mac"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("-1")]
		public string code
		{
			get
			{
				return (string)this["code"];
			}
			set
			{
				this["code"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("0")]
		public int file_type
		{
			get
			{
				return (int)this["file_type"];
			}
			set
			{
				this["file_type"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("1")]
		public string client_secret
		{
			get
			{
				return (string)this["client_secret"];
			}
			set
			{
				this["client_secret"] = value;
			}
		}

		[ApplicationScopedSetting]
		[DebuggerNonUserCode]
		[SpecialSetting(SpecialSetting.ConnectionString)]
		[DefaultSettingValue("data source=C:\\dbm\\market.db;New=False")]
		public string marketConnectionString4
		{
			get
			{
				return (string)this["marketConnectionString4"];
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("")]
		public string app_theme
		{
			get
			{
				return (string)this["app_theme"];
			}
			set
			{
				this["app_theme"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("Caramel")]
		public string Setting
		{
			get
			{
				return (string)this["Setting"];
			}
			set
			{
				this["Setting"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("0")]
		public string first_restore
		{
			get
			{
				return (string)this["first_restore"];
			}
			set
			{
				this["first_restore"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("0")]
		public string first_restore_qty
		{
			get
			{
				return (string)this["first_restore_qty"];
			}
			set
			{
				this["first_restore_qty"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("01-01-2017")]
		public string bk_drive_date
		{
			get
			{
				return (string)this["bk_drive_date"];
			}
			set
			{
				this["bk_drive_date"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("1")]
		public string google_drive_user
		{
			get
			{
				return (string)this["google_drive_user"];
			}
			set
			{
				this["google_drive_user"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("0")]
		public string tr_id
		{
			get
			{
				return (string)this["tr_id"];
			}
			set
			{
				this["tr_id"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("0")]
		public string tr_cus_name
		{
			get
			{
				return (string)this["tr_cus_name"];
			}
			set
			{
				this["tr_cus_name"] = value;
			}
		}

		[ApplicationScopedSetting]
		[DebuggerNonUserCode]
		[SpecialSetting(SpecialSetting.ConnectionString)]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("Data Source=C:\\dbm\\market.db;Version=3;New=False;Compress=True;")]
		public string marketConnectionString3
		{
			get
			{
				return (string)this["marketConnectionString3"];
			}
		}

		[ApplicationScopedSetting]
		[DebuggerNonUserCode]
		[SpecialSetting(SpecialSetting.ConnectionString)]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("Data Source=|DataDirectory|\\market.db;;Version=3;New=False;Compress=True;")]
		public string marketConnectionString1
		{
			get
			{
				return (string)this["marketConnectionString1"];
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("2")]
		public string client_secret2
		{
			get
			{
				return (string)this["client_secret2"];
			}
			set
			{
				this["client_secret2"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsSerializeAs(SettingsSerializeAs.Xml)]
		[SettingsProvider(typeof(MySettingsProvider))]
		public StringCollection UserPrefs
		{
			get
			{
				return (StringCollection)this["UserPrefs"];
			}
			set
			{
				this["UserPrefs"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("https://www.googleapis.com/drive/v3/")]
		public string drive_base_uri
		{
			get
			{
				return (string)this["drive_base_uri"];
			}
			set
			{
				this["drive_base_uri"] = value;
			}
		}

		[UserScopedSetting]
		[DebuggerNonUserCode]
		[SettingsProvider(typeof(MySettingsProvider))]
		[DefaultSettingValue("http://localhost:8086/")]
		public string sync_server_uri
		{
			get
			{
				return (string)this["sync_server_uri"];
			}
			set
			{
				this["sync_server_uri"] = value;
			}
		}
	}
}
