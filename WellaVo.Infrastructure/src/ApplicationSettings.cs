/*
 * Holds process-wide settings as static auto-properties that any code can read or replace at any
 * time; nothing shown here loads, validates or saves them, so callers must assign them before use.
 */
using System.Collections.Generic;

namespace WellaVo.Infrastructure
{
    public static class ApplicationSettings
    {
        /// <summary>
        /// Null until assigned, since no default language is chosen here.
        /// </summary>
        public static string UILanguage
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as an empty dictionary, so lookups work before any assignment; the setter can
        /// still replace it.
        /// </summary>
        public static Dictionary<string, bool> DocuwareModules
        {
            get;
            set;
        } = new Dictionary<string, bool>();

        public static bool WorksWithAzure
        {
            get;
            set;
        }

        public static bool HasDocuWareRights
        {
            get;
            set;
        }

        public static bool HideDocuWareAlerts
        {
            get;
            set;
        }

        public static string DocuWareUser
        {
            get;
            set;
        }
        
        public static string DocuWarePassword
        {
            get;
            set;
        }

        public static string SqlUsername
        {
            get;
            set;
        }
       
    }
}
