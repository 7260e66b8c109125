/*
 * A control that shows one media item as an image and opens a radial menu of commands over it only
 * while the item is both selected and on top. The host sets the two popup flags and the five
 * commands as dependency properties. A change to either flag recomputes whether the menu popup is
 * open. The enable flags all default to true, so every command shows as enabled unless the host
 * turns it off.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Shows one VehicleMedia (its DataContext) as an image; while the media is selected and on top,
    /// a radial menu pops up over it with the open, delete, download, main and expose commands that
    /// the host binds to this control.
    /// </summary>
    public partial class VehicleMediaImageControl : UserControl
    {
        /// <summary>
        /// Both popup flags share OnPopupStateChanged, so the popup state is recomputed whichever
        /// flag changes.
        /// </summary>
        public static readonly DependencyProperty IsMediaSelectedProperty = DependencyProperty.Register("IsMediaSelected", typeof(bool), typeof(VehicleMediaImageControl), new PropertyMetadata(false, OnPopupStateChanged));
        /// <summary>
        /// This defaults to true, so a host that only binds IsMediaSelected opens the popup as soon
        /// as the media is selected.
        /// </summary>
        public static readonly DependencyProperty IsPopupOnTopProperty = DependencyProperty.Register("IsPopupOnTop", typeof(bool), typeof(VehicleMediaImageControl), new PropertyMetadata(true, OnPopupStateChanged));
        public static readonly DependencyProperty OpenImageCommandProperty = DependencyProperty.Register("OpenImageCommand", typeof(ICommand), typeof(VehicleMediaImageControl));
        public static readonly DependencyProperty DeleteCommandProperty = DependencyProperty.Register("DeleteCommand", typeof(ICommand), typeof(VehicleMediaImageControl));
        public static readonly DependencyProperty DownloadCommandProperty = DependencyProperty.Register("DownloadCommand", typeof(ICommand), typeof(VehicleMediaImageControl));
        public static readonly DependencyProperty MainImageCommandProperty = DependencyProperty.Register("MainImageCommand", typeof(ICommand), typeof(VehicleMediaImageControl));
        public static readonly DependencyProperty ExposeCommandProperty = DependencyProperty.Register("ExposeCommand", typeof(ICommand), typeof(VehicleMediaImageControl));
        /// <summary>
        /// The three enable flags default to true: the delete, main and expose commands count as
        /// enabled unless the host sets them false.
        /// </summary>
        public static readonly DependencyProperty IsDeleteEnableProperty = DependencyProperty.Register("IsDeleteEnable", typeof(bool), typeof(VehicleMediaImageControl), new PropertyMetadata(true));
        public static readonly DependencyProperty IsMainEnableProperty = DependencyProperty.Register("IsMainEnable", typeof(bool), typeof(VehicleMediaImageControl), new PropertyMetadata(true));
        public static readonly DependencyProperty IsExposeEnableProperty = DependencyProperty.Register("IsExposeEnable", typeof(bool), typeof(VehicleMediaImageControl), new PropertyMetadata(true));

        public VehicleMediaImageControl()
        {
            this.InitializeComponent();
        }

        public bool IsMediaSelected
        {
            // An unset IsMediaSelected reads as the registered default, false, so the popup starts
            // closed.
            get { return (bool)this.GetValue(IsMediaSelectedProperty); }
            set { this.SetValue(IsMediaSelectedProperty, value); }
        }

        public bool IsPopupOnTop
        {
            get { return (bool)this.GetValue(IsPopupOnTopProperty); }
            set { this.SetValue(IsPopupOnTopProperty, value); }
        }

        public ICommand OpenImageCommand
        {
            get { return (ICommand)this.GetValue(OpenImageCommandProperty); }
            set { this.SetValue(OpenImageCommandProperty, value); }
        }

        public ICommand DeleteCommand
        {
            get { return (ICommand)this.GetValue(DeleteCommandProperty); }
            set { this.SetValue(DeleteCommandProperty, value); }
        }

        public ICommand DownloadCommand
        {
            get { return (ICommand)this.GetValue(DownloadCommandProperty); }
            set { this.SetValue(DownloadCommandProperty, value); }
        }

        public ICommand MainImageCommand
        {
            get { return (ICommand)this.GetValue(MainImageCommandProperty); }
            set { this.SetValue(MainImageCommandProperty, value); }
        }

        public ICommand ExposeCommand
        {
            get { return (ICommand)this.GetValue(ExposeCommandProperty); }
            set { this.SetValue(ExposeCommandProperty, value); }
        }

        public bool IsDeleteEnable
        {
            get { return (bool)this.GetValue(IsDeleteEnableProperty); }
            set { this.SetValue(IsDeleteEnableProperty, value); }
        }

        public bool IsMainEnable
        {
            get { return (bool)this.GetValue(IsMainEnableProperty); }
            set { this.SetValue(IsMainEnableProperty, value); }
        }

        public bool IsExposeEnable
        {
            get { return (bool)this.GetValue(IsExposeEnableProperty); }
            set { this.SetValue(IsExposeEnableProperty, value); }
        }

        private static void OnPopupStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast cannot fail, because OnPopupStateChanged is registered only on properties
            // owned by VehicleMediaImageControl.
            var control = (VehicleMediaImageControl)d;
            // Both flags must be true. For example, IsMediaSelected true with IsPopupOnTop false
            // closes the popup, and setting IsPopupOnTop back to true reopens it without any
            // change to the selection.
            control.MenuPopup.IsOpen = control.IsMediaSelected && control.IsPopupOnTop;
        }

        private void VehicleMediaImageControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The radial menu is given this control once the control has loaded, so the menu works
            // with the command properties the host has bound.
            this.RadialMenu.InitializeCommands(this);
        }

        private void VehicleMediaImageControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The radial menu is initialised again when the DataContext changes, so that a control
            // reused for another media item does not keep the menu set up for the previous one.
            this.RadialMenu.InitializeCommands(this);
        }
    }
}
