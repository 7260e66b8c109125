/*
 * Main ribbon window of the application, exported through MEF. The constructor applies the saved
 * theme and UI culture before the XAML loads, then copies other saved settings into static
 * configuration and sets the default font. When the window loads it runs the login command and
 * restores its own persisted properties. When it closes it saves those properties, the quick views
 * of map panes and the grid layouts of every pane in the main region. Docking panes closed by the
 * docking control or by Ctrl+W have any embedded browser blanked and are removed from every Prism
 * region that holds them, and active-pane changes are broadcast through the event aggregator.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Prism.PubSubEvents;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using WellaVo.Data.Agent;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Forms;
using WellaVo.Properties;
using WellaVo.Infrastructure.Persistence;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Threading;
using WellaVo.Resources.Localization;
using MainAreaTabChangedEvent = WellaVo.Infrastructure.Forms.MainAreaTabChangedEvent;
using WPFLocalizeExtension.Engine;

namespace WellaVo
{
    [Export]
    public partial class Shell: RadRibbonWindow
    {
        /// <summary>
        /// Font family name used as the default font for text elements, text blocks and Telerik
        /// labels in the constructor.
        /// </summary>
        public const string BrandonGrotesqueRegular = "Brandon Grotesque Regular";

        /// <summary>
        /// Injected by MEF after construction, so it cannot be used in the constructor. ClosePane
        /// and the Closing handler use it to reach the regions.
        /// </summary>
        [Import]
        public IRegionManager RegionManager { private get; set; }
        /// <summary>
        /// The view model lives in DataContext; the getter yields null if DataContext holds any
        /// other type, and the Loaded and KeyDown handlers dereference it.
        /// </summary>
        [Import]
        ShellViewModel ViewModel { get { return DataContext as ShellViewModel; } set { DataContext = value; } }

        /// <summary>
        /// Runs once, before the first Shell is created, so the Windows theme is already disabled
        /// when the ribbon window builds its chrome.
        /// </summary>
        static Shell()
        {
            RadRibbonWindow.IsWindowsThemeEnabled = false;            
        }

        public Shell()
        {
            // Runs before InitializeComponent so that the Telerik application theme and the merged
            // resource dictionaries are in place while the XAML is parsed.
            LoadUserSettings();
            InitializeComponent();
            // Copies persisted settings into static members that other components read, so these
            // values are fixed for the session once the window is built.
            ApplicationSettings.UILanguage = Settings.Default.UILanguage;
            ApplicationSettings.WorksWithAzure = Settings.Default.WorksWithAzure;
            BaseWindow.WarnOnCancel = Settings.Default.WarnOnCancel;
            HCAgentClient.AgentHostname = Settings.Default.AgentHostname;
            HCAgentClient.AgentPort = Settings.Default.AgentPort;
            // WPF accepts only one metadata override per type and property, so Shell may be
            // constructed only once per process; a second construction would throw here.
            TextElement.FontFamilyProperty.OverrideMetadata(
                            typeof(TextElement), new FrameworkPropertyMetadata(new FontFamily(BrandonGrotesqueRegular)));            
            TextBlock.FontFamilyProperty.OverrideMetadata(
                typeof(TextBlock), new FrameworkPropertyMetadata(new FontFamily(BrandonGrotesqueRegular)));
            // The Control font override is registered only for the Telerik Label type; other
            // controls keep their inherited default.
            Control.FontFamilyProperty.OverrideMetadata(
                typeof(Telerik.Windows.Controls.Label), new FrameworkPropertyMetadata(new FontFamily(BrandonGrotesqueRegular)));
        }

        /// <summary>
        /// Maps a saved theme name to a Telerik application theme, then merges the matching
        /// ScheduleView theme dictionary and stores the theme under the "Theme" resource key. An
        /// unrecognised name leaves StyleManager.ApplicationTheme unchanged but still merges a
        /// dictionary built from that name.
        /// </summary>
        private void SetTheme(string theme)
        {
            ResourceDictionary r;
            // Removes underscores and spaces to form the ScheduleView file suffix, e.g.
            // "Office_Black" becomes "OfficeBlack" and "Windows 7" becomes "Windows7".
            var generic = theme.Replace("_", string.Empty).Replace(" ", string.Empty); ;
            switch (theme)
            {
                case "Office_Black":
                    StyleManager.ApplicationTheme = new Office_BlackTheme();
                    break;
                case "Office_Blue":
                    StyleManager.ApplicationTheme = new Office_BlueTheme();
                    break;
                case "Office_Silver":
                    StyleManager.ApplicationTheme = new Office_SilverTheme();
                    break;
                case "Expression_Dark":
                    StyleManager.ApplicationTheme = new Expression_DarkTheme();
                    // Expression_Dark also merges a shared controls dictionary from the
                    // WellaVo.Resources assembly.
                    r = Application.LoadComponent(new Uri(@"/WellaVo.Resources;component/Themes/Common.Controls.Expression_Dark.xaml", UriKind.Relative)) as ResourceDictionary;

                    Application.Current.Resources.MergedDictionaries.Add(r);
                    break;
                case "Summer":
                    StyleManager.ApplicationTheme = new SummerTheme();
                    break;
                case "Vista":
                    StyleManager.ApplicationTheme = new VistaTheme();
                    break;
                case "Windows 7":
                case "Windows7":
                    StyleManager.ApplicationTheme = new Windows7Theme();
                    break;
                case "Transparent":
                    StyleManager.ApplicationTheme = new TransparentTheme();
                    break;
                case "Windows8":
                    StyleManager.ApplicationTheme = new Windows8Theme();
                    // Registers three scheduler header brushes for this theme; themes without
                    // these Add calls leave the three keys undefined.
                    Application.Current.Resources.Add("SchedulerHeaderOuterBorder", new SolidColorBrush(Colors.Transparent));
                    Application.Current.Resources.Add("SchedulerHeaderBackground", new SolidColorBrush(Windows8Palette.Palette.AccentColor));
                    Application.Current.Resources.Add("SchedulerHeaderInnerBorder", new SolidColorBrush(Colors.Transparent));
                    break;
                case "Windows8Touch":
                    StyleManager.ApplicationTheme = new Windows8TouchTheme();
                    // The dictionary is loaded here but merged only after the scheduler brushes
                    // have been added.
                    r = Application.LoadComponent(new Uri(@"/WellaVo.Resources;component/Themes/Common.Controls.Windows8Touch.xaml", UriKind.Relative)) as ResourceDictionary;

                    Application.Current.Resources.Add("SchedulerHeaderOuterBorder", new SolidColorBrush(Colors.Transparent));
                    Application.Current.Resources.Add("SchedulerHeaderBackground", new SolidColorBrush(Windows8TouchPalette.Palette.InvertedColor));
                    Application.Current.Resources.Add("SchedulerHeaderInnerBorder", new SolidColorBrush(Colors.Transparent));

                    Application.Current.Resources.MergedDictionaries.Add(r);
                    break;
                case "VisualStudio2013":
                    StyleManager.ApplicationTheme = new VisualStudio2013Theme();
                    break;
                case "Office2013":
                    StyleManager.ApplicationTheme = new Office2013Theme();
                    Application.Current.Resources.Add("SchedulerHeaderOuterBorder", new SolidColorBrush(Colors.Transparent));
                    Application.Current.Resources.Add("SchedulerHeaderBackground", new SolidColorBrush(Office2013Palette.Palette.AccentColor));
                    Application.Current.Resources.Add("SchedulerHeaderInnerBorder", new SolidColorBrush(Colors.Transparent));
                    break;
                case "Office2016":
                    StyleManager.ApplicationTheme = new Office2016Theme();
                    Application.Current.Resources.Add("SchedulerHeaderOuterBorder", new SolidColorBrush(Office2016Palette.Palette.AccentColor));
                    Application.Current.Resources.Add("SchedulerHeaderBackground", new SolidColorBrush(Office2016Palette.Palette.AccentColor));
                    Application.Current.Resources.Add("SchedulerHeaderInnerBorder", new SolidColorBrush(Colors.Transparent));
                    break;
                case "Office2016Touch":
                    StyleManager.ApplicationTheme = new Office2016TouchTheme();
                    Application.Current.Resources.Add("SchedulerHeaderOuterBorder", new SolidColorBrush(Office2016TouchPalette.Palette.AccentColor));
                    Application.Current.Resources.Add("SchedulerHeaderBackground", new SolidColorBrush(Office2016TouchPalette.Palette.AccentColor));
                    Application.Current.Resources.Add("SchedulerHeaderInnerBorder", new SolidColorBrush(Colors.Transparent));
                    break;
                case "Green":
                    StyleManager.ApplicationTheme = new GreenTheme();
                    Application.Current.Resources.Add("SchedulerHeaderOuterBorder", new SolidColorBrush(GreenPalette.Palette.BasicColor));
                    Application.Current.Resources.Add("SchedulerHeaderBackground", new SolidColorBrush(GreenPalette.Palette.PrimaryColor));
                    Application.Current.Resources.Add("SchedulerHeaderInnerBorder", new SolidColorBrush(Colors.Transparent));
                    break;
                case "Material":
                    StyleManager.ApplicationTheme = new MaterialTheme();
                    Application.Current.Resources.Add("SchedulerHeaderOuterBorder", new SolidColorBrush(MaterialPalette.Palette.PrimaryNormalColor));
                    Application.Current.Resources.Add("SchedulerHeaderBackground", new SolidColorBrush(MaterialPalette.Palette.PrimaryNormalColor));
                    Application.Current.Resources.Add("SchedulerHeaderInnerBorder", new SolidColorBrush(Colors.Transparent));
                    break;
                case "Fluent":
                    StyleManager.ApplicationTheme = new FluentTheme();
                    Application.Current.Resources.Add("SchedulerHeaderOuterBorder", new SolidColorBrush(FluentPalette.Palette.BasicColor));
                    Application.Current.Resources.Add("SchedulerHeaderBackground", new SolidColorBrush(FluentPalette.Palette.PrimaryColor));
                    Application.Current.Resources.Add("SchedulerHeaderInnerBorder", new SolidColorBrush(Colors.Transparent));
                    break;
                default:
                    break;
            }

            // For "Office2016" this merges
            // /Telerik.Windows.Controls.ScheduleView;component/Themes/GenericOffice2016.xaml.
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(string.Format("/Telerik.Windows.Controls.ScheduleView;component/Themes/Generic{0}.xaml", generic), UriKind.RelativeOrAbsolute) });
            // ResourceDictionary.Add throws when the key already exists, so SetTheme can run only
            // once per application; the same applies to the scheduler header keys added above.
            Application.Current.Resources.Add("Theme", StyleManager.ApplicationTheme);
        }
        
        private void LoadUserSettings()
        {
            // The theme name comes from the UIThema user setting.
            SetTheme(Settings.Default.UIThema);

            // With SetCurrentThreadCulture off, the chosen culture affects only
            // WPFLocalizeExtension lookups and not the thread's culture. GetCultureInfo throws if
            // the saved language name is not a known culture.
            LocalizeDictionary.Instance.SetCurrentThreadCulture = false;
            LocalizeDictionary.Instance.Culture = CultureInfo.GetCultureInfo(Settings.Default.UILanguage);
            // Telerik controls take their localised strings from the application's Strings
            // resources.
            LocalizationManager.Manager = new LocalizationManager() { ResourceManager = Strings.ResourceManager};
        }


        /// <summary>
        /// Runs for panes closed through the docking control; each one has its browser blanked
        /// before it leaves the regions.
        /// </summary>
        private void RadDocking_Close(object sender, StateChangeEventArgs e)
        {
            foreach (RadPane p in e.Panes)
            {
                ClearWebBrowserOnClose(p);

                ClosePane(p);
            }
        }

        /// <summary>
        /// If the pane's content contains a visible WebBrowser showing a page other than
        /// about:blank, queues a navigation to about:blank. A null Source or an already blank page
        /// is left alone.
        /// </summary>
        private static void ClearWebBrowserOnClose(RadPane pane)
        {
            var c = pane.Content as FrameworkElement;

            if (c != null)
            {
                WebBrowser web = c.FindChildByType<WebBrowser>();
                if (web != null)
                {
                    if (web.Visibility == Visibility.Visible)
                    {
                        if (web.Source != null)
                        {
                            if (web.Source.AbsoluteUri != "about:blank")
                            {
                                // Deferred at Background priority, so the navigation runs after
                                // the current close handling has finished; the lambda keeps the
                                // browser reference alive until then.
                                Application.Current.Dispatcher.BeginInvoke(new System.Action(() => { web.Navigate("about:blank"); }), DispatcherPriority.Background);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Login runs first, then the window's saved properties are restored from a store named
        /// after the assembly.
        /// </summary>
        private void RadRibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.LoginCommand.Execute(null);
            PropertyStore prop = new PropertyStore(GetType().Assembly.GetName().Name);
            prop.LoadObject(this);
        }


        private void RadRibbonWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

            // Uses the same store name as the Loaded handler so the saved values are read back
            // there.
            PropertyStore prop = new PropertyStore(GetType().Assembly.GetName().Name);
            prop.SaveObject(this);
            // Iterates over a copy of Views so the region can change during the loop. The cast
            // throws if any view in MainRegion is not a RadDocumentPane.
            foreach (RadDocumentPane p in new List<object>(RegionManager.Regions["MainRegion"].Views))
            {
                // The comparison with true treats a null DataContext as false.
                if ((p.DataContext?.GetType().GetInterfaces().Contains(typeof(IMapPaneViewModel))) == true)
                {
                    (p.DataContext as IMapPaneViewModel).SaveQuickView();
                }
                // Layouts go to a store named after the pane's assembly and are keyed by the
                // pane's type name.
                PropertyStore pstore = new PropertyStore(p.GetType().Assembly.GetName().Name);

                foreach (var grid in new List<RadGridView>(VisualAndLogicalTreeHelper.FindLogicalChildren<RadGridView>(p)))
                {
                    pstore.SaveGrid(grid, p.GetType().Name);
                    // Only the first grid found in the visual tree below each logical grid is
                    // saved.
                    List<RadGridView> nestedGrids = new List<RadGridView>(VisualAndLogicalTreeHelper.FindVisualChildren<RadGridView>(grid));
                    if (nestedGrids.Count > 0)
                    {
                        pstore.SaveGrid(nestedGrids[0], p.GetType().Name);
                    }
                }

            }
        }

        private void RadDocking_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+W closes the selected pane the same way the docking close does. The mask only
            // requires Control, so Ctrl+Shift+W also matches.
            if (e.Key == Key.W && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                {
                    var p = MainArea.SelectedPane;
                    if (p != null)
                    {
                        ClearWebBrowserOnClose(p);
                        ClosePane(p);
                    }
                }
            }
            if (e.Key == Key.F1 && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {

                // Ctrl+F1 toggles ribbon minimisation through the view model.
                ViewModel.MinimizeRibbon = !ViewModel.MinimizeRibbon;
            }

        }

        /// <summary>
        /// Removes the pane from every region that contains it, then detaches it from its docking
        /// parent; a pane held by no region is left untouched.
        /// </summary>
        private void ClosePane(RadPane pane)
        {
            foreach (var region in RegionManager.Regions)
            {
                if (region.Views.Contains(pane))
                {
                    region.Remove(pane);

                    pane.RemoveFromParent();
                }
            }
        }

        /// <summary>
        /// The event aggregator is resolved through the service locator on each change instead of
        /// being injected.
        /// </summary>
        private void RadDocking_ActivePaneChanged(object sender, ActivePangeChangedEventArgs e)
        {
            // Listeners receive Added for the new pane before Removed for the old one. Either
            // pane can be null when no pane was active before or none is active after.
            if (e.NewPane != null)
            {
                (Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<MainAreaTabChangedEvent>()).Publish(new MainAreaTabChangedEventArgs { Pane = e.NewPane, Action = PaneAction.Added });
            }

            if (e.OldPane != null)
            {
                (Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<WellaVo.Infrastructure.Forms.MainAreaTabChangedEvent>()).
                    Publish(new MainAreaTabChangedEventArgs { Pane = e.OldPane, Action = PaneAction.Removed });
            }
        }
    }
}
