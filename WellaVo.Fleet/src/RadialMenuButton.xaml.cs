/*
 * Wires a radial menu's items to commands and enable flags on a VehicleMediaImageControl, and ties
 * two of that control's dependency properties to the VehicleMedia in its DataContext.
 * InitializeCommands must be called once the parent has a DataContext, and it takes effect only
 * once per instance. The private SetBinding helper binds each item's Command to a named property
 * of the parent and its CommandParameter to the parent's DataContext. It can also bind IsEnabled
 * to a flag property.
 */
using System.Windows.Data;
using WellaVo.Data.Models;
using Telerik.Windows.Controls;

namespace WellaVo.Fleet
{
    public partial class RadialMenuButton
    {
        #region Private members definitions
        /// <summary>
        /// Set after the first successful InitializeCommands, so later calls return early instead
        /// of replacing the bindings.
        /// </summary>
        private bool isInitialized;
        #endregion
        #region Endof region constructor

        public RadialMenuButton()
        {
            InitializeComponent();
        }

        #endregion
        #region Endof region best practice

        /// <summary>
        /// Initialize the commands that will be used by the control.
        /// The parent parameter shall be of type VehicleMediaImageControl.
        /// </summary>
        public void InitializeCommands(VehicleMediaImageControl parent)
        {
            // A call made before the parent has a DataContext returns without setting the flag, so
            // it can be made again later and still take effect.
            if (parent == null || isInitialized || parent.DataContext == null)
            {
                return;
            }

            // initialize only one time the commands
            isInitialized = true;

            // auto binding
            SetBinding(OpenPictureBtn, parent, "OpenImageCommand");
            // The fourth argument names a bool property on the parent that drives the item's
            // IsEnabled; OpenPictureBtn and DownloadBtn get no such binding here.
            SetBinding(DeleteBgn, parent, "DeleteCommand", "IsDeleteEnable");
            SetBinding(DownloadBtn, parent, "DownloadCommand");
            SetBinding(MainImageBtn, parent, "MainImageCommand", "IsMainEnable");
            SetBinding(ExposeImageBtn, parent, "ExposeCommand", "IsExposeEnable");

            var isSelectedBinding = new Binding("IsSelected");
            isSelectedBinding.Mode = BindingMode.TwoWay;
            // The source is fixed to the object present now, so a later DataContext change on the
            // parent does not move this binding to a new media object.
            isSelectedBinding.Source = parent.DataContext as VehicleMedia;
            isSelectedBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // TwoWay with the PropertyChanged trigger writes each change of the control's property
            // straight back to VehicleMedia.IsSelected, and changes on the model flow back to the
            // control.
            parent.SetBinding(VehicleMediaImageControl.IsMediaSelectedProperty, isSelectedBinding);

            var isOnTopBinding = new Binding("IsOnTop");
            isOnTopBinding.Mode = BindingMode.TwoWay;
            isOnTopBinding.Source = parent.DataContext as VehicleMedia;
            isOnTopBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            parent.SetBinding(VehicleMediaImageControl.IsPopupOnTopProperty, isOnTopBinding);
        }

        /// <summary>
        /// Because the source is typed as object, the paths are resolved by WPF at run time, and a
        /// misspelled path only produces a binding error rather than an exception.
        /// </summary>
        private void SetBinding(RadRadialMenuItem item, object parent, string pathCommand, string pathEnablePath = null)
        {
            //set Command binding
            var commandBinding = new Binding(pathCommand);
            commandBinding.Source = parent;
            item.SetBinding(RadRadialMenuItem.CommandProperty, commandBinding);

            //set Command paramer binding
            var commandParameterBinding = new Binding("DataContext");
            // Each command receives the parent's current DataContext, the media object, as its
            // parameter when invoked.
            commandParameterBinding.Source = parent;
            item.SetBinding(RadRadialMenuItem.CommandParameterProperty, commandParameterBinding);

            //set is enable binding
            if (!string.IsNullOrWhiteSpace(pathEnablePath))
            {
                var isEnableBinding = new Binding(pathEnablePath);
                isEnableBinding.Source = parent;
                item.SetBinding(RadRadialMenuItem.IsEnabledProperty, isEnableBinding);
            }
        }
        #endregion

    }
}
