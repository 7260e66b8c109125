using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Properties;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.Regions;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Media;
using WPFLocalizeExtension.Engine;

namespace WellaVo
{
    /// <summary>
    /// A new instance per resolution means every options dialog reads the stored settings afresh in
    /// its constructor.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class OptionsFormViewModel : BindableBase
    {
        /// <summary>
        /// Shown through ApplicationVersionProperty so the view can bind to it as an instance
        /// property.
        /// </summary>
        public const string ApplicationVersion = "0.1.121";

        /// <summary>
        /// Fields start from the stored settings so the form opens on the current choices; lists
        /// for themes and languages arrive only when LoadData runs.
        /// </summary>
        public OptionsFormViewModel()
        {
            OkCommand = new DelegateCommand(OkCommandExecute);

            UILanguage = Properties.Settings.Default.UILanguage;
            UIThema = Properties.Settings.Default.UIThema;

            SqlServer = Properties.Settings.Default.SqlServer;
            AgentHostName = Properties.Settings.Default.AgentHostname;
            AgentPort = Properties.Settings.Default.AgentPort;
            Database = Properties.Settings.Default.Database;
            SelectedColor = Properties.Settings.Default.IconBruhsName;

            CreateBrushListI();

        }

        Action closeAction;
        public Action CloseAction
        {
            get
            {
                return closeAction;
            }
            set
            {
                if (Equals(closeAction, value))
                {
                    return;
                }
                closeAction = value;
                OnPropertyChanged();
            }
        }

        ICommand okCommand;
        public ICommand OkCommand
        {
            get
            {
                return okCommand;
            }
            set
            {
                if (Equals(okCommand, value))
                {
                    return;
                }
                okCommand = value;
                OnPropertyChanged();
            }
        }

        string uiLanguage;
        public string UILanguage
        {
            get
            {
                return uiLanguage;
            }
            set
            {
                if (string.Equals(uiLanguage, value))
                {
                    return;
                }
                uiLanguage = value;
                OnPropertyChanged();
            }
        }

        string uiThema;
        public string UIThema
        {
            get
            {
                return uiThema;
            }
            set
            {
                if (string.Equals(uiThema, value))
                {
                    return;
                }
                uiThema = value;
                OnPropertyChanged();
            }
        }

        public string ApplicationVersionProperty
        {
            get { return ApplicationVersion; }
        }    
        /// <summary>
        /// Writes straight through to BaseWindow and to the settings object, so the change takes
        /// effect at once, before OK; it is written to disk only when Save runs.
        /// </summary>
        public bool WarnOnCancel
        {
            get { return BaseWindow.WarnOnCancel; }
            set
            {
                if (WarnOnCancel == value)
                {
                    return;
                }
                BaseWindow.WarnOnCancel = value;
                Settings.Default.WarnOnCancel = value;
                OnPropertyChanged();
            }
        }

        string sqlServer;
        public string SqlServer
        {
            get
            {
                return sqlServer;
            }
            set
            {
                if (string.Equals(sqlServer, value))
                {
                    return;
                }
                sqlServer = value;
                OnPropertyChanged();
            }
        }

        private string database;
        public string Database
        {
            get { return database; }
            set
            {
                if (string.Equals(database, value))
                {
                    return;
                }
                SetProperty(ref database, value);

            }
        }

        string agentHostName;
        public string AgentHostName
        {
            get
            {
                return agentHostName;
            }
            set
            {
                if (string.Equals(agentHostName, value))
                {
                    return;
                }
                agentHostName = value;
                OnPropertyChanged();
            }
        }

        int agentPort;
        public int AgentPort
        {
            get
            {
                return agentPort;
            }
            set
            {
                if (agentPort == value)
                {
                    return;
                }
                agentPort = value;
                OnPropertyChanged();
            }
        }


        ObservableCollection<Language> languageList;
        public ObservableCollection<Language> LanguageList
        {
            get
            {
                return languageList;
            }
            set
            {
                if (Equals(languageList, value))
                {
                    return;
                }
                languageList = value;
                OnPropertyChanged();
            }

        }

        List<AppUserMapping> databases;
        public List<AppUserMapping> Databases
        {
            get
            {
                return databases;
            }
            set
            {
                if (Equals(databases, value))
                {
                    return;
                }
                databases = value;
                OnPropertyChanged();
            }
        }

        ObservableCollection<string> themes;
        public ObservableCollection<string> Themes
        {
            get
            {
                return themes;
            }
            set
            {
                if (Equals(themes, value))
                {
                    return;
                }
                themes = value;
                OnPropertyChanged();
            }

        }    
        
        List<Tuple<string, string, SolidColorBrush>> iconBrushes;
        public List<Tuple<string, string, SolidColorBrush>> IconBrushes
        {
            get
            {
                return iconBrushes;
            }
            set
            {
                if (Equals(iconBrushes, value))
                {
                    return;
                }
                iconBrushes = value;
                OnPropertyChanged();
            }

        }

        string selectedColor;
        public string SelectedColor
        {
            get
            {
                return selectedColor;
            }
            set
            {
                if (string.Equals(selectedColor, value))
                {
                    return;
                }
                selectedColor = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Must run before the view binds to Themes and LanguageList, which stay null until then.
        /// </summary>
        public void LoadData()
        {
            // Themes is the theme manager's own collection, so removing Crystal here also removes
            // it from that collection for the rest of the process.
            Themes = ThemeManager.Manager.ThemeNames;
            Themes.Remove("Crystal");

            // The Code values are what ends up in the UILanguage setting; the Name values are
            // shown in their own language.
            LanguageList = new ObservableCollection<Language> { };
            LanguageList.Add(new Language() { Code = "en", Name = "English" });
            LanguageList.Add(new Language() { Code = "de", Name = "Deutsch" });
            LanguageList.Add(new Language() { Code = "bg", Name = "Български" });



        }

        /// <summary>
        /// Only language, theme, database and icon colour are saved; SqlServer, AgentHostName and
        /// AgentPort are loaded but never written back.
        /// </summary>
        private void SaveChanges()
        {
            // Trim removes stray spaces around the language code before it is stored. UILanguage
            // must not be null here or Trim throws.
            Settings.Default.UILanguage = UILanguage.Trim();
            Settings.Default.UIThema = UIThema;


            Settings.Default.Database = database;

            Settings.Default.IconBruhsName = SelectedColor;

            Settings.Default.Save();

        }

        /// <summary>
        /// The new settings apply only at start-up, so the app starts a fresh copy of its own
        /// executable and then shuts the current one down.
        /// </summary>
        private void OkCommandExecute()
        {
            SaveChanges();
            System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);
            Application.Current.Shutdown();

        }

        /// <summary>
        /// Builds the colour choices: a Default entry first, then every named brush from Brushes
        /// except Transparent, each with a spaced display name.
        /// </summary>
        private void CreateBrushListI()
        {
            PropertyInfo[] properties = typeof(Brushes).GetProperties();
            IconBrushes = new List<Tuple<string, string, SolidColorBrush>>();
            // The Default entry carries this fixed colour; its key "Default" is what SelectedColor
            // stores when chosen.
            Color defaultColor = (Color)ColorConverter.ConvertFromString("#FF0099FF");
            IconBrushes.Add(new Tuple<string, string, SolidColorBrush>("Default", "Default", new SolidColorBrush(defaultColor)));


            foreach (PropertyInfo info in properties)
            {
                if(info.Name=="Transparent")
                {
                    continue;
                }
                // Every property of Brushes is static and returns a SolidColorBrush, so the null
                // target and the cast both hold.
                SolidColorBrush value = (SolidColorBrush)info.GetValue(null);
                string name = GetDisplayNameFrom(info.Name);

                Tuple<string, string, SolidColorBrush> tuple = new Tuple<string, string, SolidColorBrush>(info.Name, name, value);

                IconBrushes.Add(tuple);
            }

        }

        /// <summary>
        /// Splits a PascalCase name into words, e.g. "AliceBlue" becomes "Alice Blue". An empty
        /// name throws on the first index.
        /// </summary>
        private string GetDisplayNameFrom(string propertyName)
        {
            StringBuilder strRes = new StringBuilder();
            strRes.Append(propertyName[0]);
            for (int i = 1; i < propertyName.Length; i++)
            {
                if (char.IsUpper(propertyName[i]))
                {
                    strRes.Append(" ");
                }
                strRes.Append(propertyName[i]);
            }

            return strRes.ToString();
        }
    }
}
