// The user settings of WellaVo.exe, kept in the same form as the Settings.settings designer writes them.
namespace WellaVo.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("localhost")]
        public string SqlServer
        {
            get
            {
                return ((string)(this["SqlServer"]));
            }
            set
            {
                this["SqlServer"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AzureSqlServer
        {
            get
            {
                return ((string)(this["AzureSqlServer"]));
            }
            set
            {
                this["AzureSqlServer"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool WorksWithAzure
        {
            get
            {
                return ((bool)(this["WorksWithAzure"]));
            }
            set
            {
                this["WorksWithAzure"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IntegratedLogin
        {
            get
            {
                return ((bool)(this["IntegratedLogin"]));
            }
            set
            {
                this["IntegratedLogin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Database
        {
            get
            {
                return ((string)(this["Database"]));
            }
            set
            {
                this["Database"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InitialDatabase
        {
            get
            {
                return ((string)(this["InitialDatabase"]));
            }
            set
            {
                this["InitialDatabase"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserId
        {
            get
            {
                return ((string)(this["UserId"]));
            }
            set
            {
                this["UserId"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Password
        {
            get
            {
                return ((string)(this["Password"]));
            }
            set
            {
                this["Password"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RememberPassword
        {
            get
            {
                return ((bool)(this["RememberPassword"]));
            }
            set
            {
                this["RememberPassword"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en")]
        public string UILanguage
        {
            get
            {
                return ((string)(this["UILanguage"]));
            }
            set
            {
                this["UILanguage"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Office2016")]
        public string UIThema
        {
            get
            {
                return ((string)(this["UIThema"]));
            }
            set
            {
                this["UIThema"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Default")]
        public string IconBruhsName
        {
            get
            {
                return ((string)(this["IconBruhsName"]));
            }
            set
            {
                this["IconBruhsName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("localhost")]
        public string AgentHostname
        {
            get
            {
                return ((string)(this["AgentHostname"]));
            }
            set
            {
                this["AgentHostname"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int AgentPort
        {
            get
            {
                return ((int)(this["AgentPort"]));
            }
            set
            {
                this["AgentPort"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool WarnOnCancel
        {
            get
            {
                return ((bool)(this["WarnOnCancel"]));
            }
            set
            {
                this["WarnOnCancel"] = value;
            }
        }
    }
}
