/*
 * A WPF user control that shows a small map and forwards values bound on the control into a
 * MiniMapViewModel stored as the DataContext of its Root element. Each dependency property's
 * change callback copies the new value into the view model's member of the same name, and changes
 * to the WayPoints collection rebuild the view model's stop panel. The constructor creates the
 * view model, and its setter hands the named map parts, layers and panels to it, loads settings,
 * sets localized tooltips and creates the three commands. Those commands are usable only while the
 * view model holds a TransportId. Once the map has loaded, routing is loaded; Escape or a right
 * click on the map calls CancelMapClick.
 */
using System;
using System.Windows;
using Telerik.Windows.Controls;
using System.Collections.ObjectModel;

using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using WPFLocalizeExtension.Extensions;
using System.Windows.Controls;
using System.Collections.Specialized;
using System.Windows.Controls.Primitives;

namespace WellaVo.Infrastructure
{
	public partial class MiniMap
    {
        /// <summary>
        /// Bindings on the control reach the view model only through the change callback each
        /// property registers here.
        /// </summary>
        public static readonly DependencyProperty MapItemsProperty =
            DependencyProperty.Register("MapItems", typeof(ObservableCollection<MiniMapItem>), typeof(MiniMap),
                                        new FrameworkPropertyMetadata(OnMapItemsBindingChanged));

        public static readonly DependencyProperty WayPointsProperty =
            DependencyProperty.Register("WayPoints", typeof(ObservableCollection<WayPointItem>), typeof(MiniMap),
                                        new FrameworkPropertyMetadata(OnWayPointItemBindingChanged));

        public static readonly DependencyProperty HistoryPointsProperty =
            DependencyProperty.Register("HistoryPoints", typeof(ObservableCollection<MiniMapItem>), typeof(MiniMap),
                                        new FrameworkPropertyMetadata(OnHistoryPointItemBindingChanged));

        public static readonly DependencyProperty TransportIdProperty =
            DependencyProperty.Register("TransportId", typeof(int?), typeof(MiniMap),
                                        new FrameworkPropertyMetadata(OnTransportIdBindingChanged));

        /// <summary>
        /// The ViewModel setter fills this property and the two command properties after it, and
        /// setting them runs their callbacks, which is how the view model receives its commands. A
        /// binding that later replaces a command is forwarded in the same way.
        /// </summary>
        public static readonly DependencyProperty FindRouteProperty = DependencyProperty.Register(
           "FindRoute", typeof(DelegateCommand), typeof(MiniMap),
           new FrameworkPropertyMetadata(OnFindRouteBindingChanged));

        public static readonly DependencyProperty AddViaPointProperty = DependencyProperty.Register(
            "AddViaPoint", typeof(DelegateCommand), typeof(MiniMap),
            new FrameworkPropertyMetadata(OnAddViaPointBindingChanged));

        public static readonly DependencyProperty SaveTransportProperty = DependencyProperty.Register(
            "SaveTransport", typeof(DelegateCommand), typeof(MiniMap),
            new FrameworkPropertyMetadata(OnSaveTransportBindingChanged));

        public MiniMap()
        {
            // This must run before the view model is assigned, because the ViewModel setter reads
            // named elements and the LinkButtonStyle resource that InitializeComponent creates.
            InitializeComponent();
            this.ViewModel = new MiniMapViewModel();

        }

        private static void OnAddViaPointBindingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uc = d as MiniMap;
            // The cast cannot fail because the property is registered only on MiniMap. A value
            // that is not a DelegateCommand, null included, clears the view model's command.
            uc.ViewModel.AddViaPoint = e.NewValue as DelegateCommand;
        }

        private static void OnFindRouteBindingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uc = d as MiniMap;
            uc.ViewModel.FindRoute = e.NewValue as DelegateCommand;
        }

        private static void OnSaveTransportBindingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uc = d as MiniMap;
            uc.ViewModel.SaveTransport = e.NewValue as DelegateCommand;
        }

        /// <summary>
        /// Rebuilds the panel at once, then again on every add, remove or reset in the new
        /// collection. A null value empties the panel and is not subscribed, and the handler on a
        /// replaced collection is never removed.
        /// </summary>
        private static void OnWayPointItemBindingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uc = d as MiniMap;
            uc.ViewModel.WayPoints = e.NewValue as ObservableCollection<WayPointItem>;
            uc.ViewModel.BuildPanelContainer();
            if (uc.ViewModel.WayPoints != null)
            {
                // The lambda captures uc, so the collection keeps a reference to this control for
                // as long as the subscription exists.
                uc.ViewModel.WayPoints.CollectionChanged += (s, x) => MyItemsSource_CollectionChanged(s, x, uc);
            }
        }

        private static void OnHistoryPointItemBindingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uc = d as MiniMap;
            uc.ViewModel.HistoryPoints = e.NewValue as ObservableCollection<MiniMapItem>;
        }

        /// <summary>
        /// Sender and change details are ignored, so a notification of any kind causes a full
        /// rebuild rather than an incremental update.
        /// </summary>
        private static void MyItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e, MiniMap uc)
        {
            uc.ViewModel.BuildPanelContainer();
        }

        private static void OnMapItemsBindingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uc = d as MiniMap;
            uc.ViewModel.MapItems = e.NewValue as ObservableCollection<MiniMapItem>;
        }

        private static void OnTransportIdBindingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uc = d as MiniMap;
            // A null value clears the view model's TransportId, which makes CanExecuteComands
            // return false.
            uc.ViewModel.TransportId = e.NewValue as int?;
        }

        public MiniMapViewModel ViewModel
        {
            // This returns null whenever Root's DataContext holds anything other than a
            // MiniMapViewModel, so every member that goes through ViewModel depends on that
            // DataContext being left alone.
            get { return this.Root.DataContext as MiniMapViewModel; }
            set
            {
                // DataContext is set first because every later line goes back through the getter.
                // LoadSettings runs only after the map, layers, panels and link style have been
                // handed over.
                this.Root.DataContext = value;
                this.ViewModel.MiniMap = miniMap;
                this.ViewModel.RadMap = radMap;
                this.ViewModel.RouteLayer = RouteLayer;
                this.ViewModel.HistoryLayer = HistoryLayer;
                this.ViewModel.TollInfoPanel = TollInfoPanel;
                this.ViewModel.PanelContainer = PanelContainer;
                this.ViewModel.LinkButtonStyle = this.Resources["LinkButtonStyle"] as Style;
                this.ViewModel.LoadSettings();

                this.addViaPoint.ToolTip = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AddDestination", null);
                this.saveTransport.ToolTip = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SaveRoute", null); 
                this.findRoute.ToolTip = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CalculateRoute", null);

                // Each assignment goes through a dependency property and its callback, so the view
                // model receives the command at this point. All three commands share
                // CanExecuteComands.
                this.FindRoute = new DelegateCommand(this.ViewModel.OnFindRoute, this.CanExecuteComands);
                this.AddViaPoint = new DelegateCommand(this.ViewModel.OnAddViaPoint, this.CanExecuteComands);
                this.SaveTransport = new DelegateCommand(this.ViewModel.OnSaveTransport, this.CanExecuteComands);
            }
        }

        public ObservableCollection<MiniMapItem> MapItems
        {
            get { return (ObservableCollection<MiniMapItem>)this.GetValue(MapItemsProperty); }
            set { this.SetValue(MapItemsProperty, value); }
        }

        public ObservableCollection<WayPointItem> WayPoints
        {
            get { return (ObservableCollection<WayPointItem>)this.GetValue(WayPointsProperty); }
            set { this.SetValue(WayPointsProperty, value); }
        }

        public ObservableCollection<MiniMapItem> HistoryPoints
        {
            get { return (ObservableCollection<MiniMapItem>)this.GetValue(HistoryPointsProperty); }
            set { this.SetValue(HistoryPointsProperty, value); }
        }

        public int? TransportId
        {
            get { return (int?)this.GetValue(TransportIdProperty); }
            set { this.SetValue(TransportIdProperty, value); }
        }

        public DelegateCommand SaveTransport
        {
            get { return (DelegateCommand)this.GetValue(SaveTransportProperty); }
            set { this.SetValue(SaveTransportProperty, value); }
        }

        public DelegateCommand FindRoute
        {
            get { return (DelegateCommand)this.GetValue(FindRouteProperty); }
            set { this.SetValue(FindRouteProperty, value); }
        }

        public DelegateCommand AddViaPoint
        {
            get { return (DelegateCommand)this.GetValue(AddViaPointProperty); }
            set { this.SetValue(AddViaPointProperty, value); }
        }

        private void radMap_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void Image_Mouse(object sender, MouseButtonEventArgs e)
        {
            // The hard cast requires the handler to be attached to a ToggleButton; any other
            // sender throws InvalidCastException.
            var image = (ToggleButton)sender;
            var item = image.DataContext as MiniMapItem;
        }

        private void InputBox_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void radMap_Loaded(object sender, RoutedEventArgs e)
        {
            // Routing is loaded when the map raises Loaded, not in the constructor.
            this.ViewModel.LoadRouting();
        }


        /// <summary>
        /// Keeps 30 pixels of the control's height free for the stop list; below 30 MaxHeight is
        /// held at zero.
        /// </summary>
        private void miniMap_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ScrollView.MaxHeight = Math.Max(0, miniMap.ActualHeight - 30);
        }
        /// <summary>
        /// This enables the three commands only while the view model holds a TransportId. For
        /// example, a TransportId of 42 gives true and null gives false. It reads the view model's
        /// copy, which the TransportId callback writes.
        /// </summary>
        public bool CanExecuteComands()
        {
            return this.ViewModel.TransportId.HasValue;
        }

        private void RadMap_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape here and a right click below both lead to CancelMapClick.
            if (e.Key == Key.Escape)
            {
                this.ViewModel.CancelMapClick();
            }
        }

        private void RadMap_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.ViewModel.CancelMapClick();
        }
    }

}
