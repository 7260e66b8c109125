// Stand-in for Telerik UI for WPF: RadRibbonView, a WPF TabControl of ribbon tabs whose tab content
// (the groups) is hidden while IsMinimized is set.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadRibbonView : TabControl
    {
        public static readonly DependencyProperty IsMinimizedProperty =
            DependencyProperty.Register("IsMinimized", typeof(bool), typeof(RadRibbonView), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsMinimizedChanged));

        public bool IsMinimized
        {
            get { return (bool)this.GetValue(IsMinimizedProperty); }
            set { this.SetValue(IsMinimizedProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.ApplyMinimized();
        }

        private static void OnIsMinimizedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RadRibbonView)d).ApplyMinimized();
        }

        /// <summary>
        /// While IsMinimized is set, the groups stay hidden even when a tab is clicked; Telerik's
        /// RadRibbonView shows the clicked tab's groups in a popup then.
        /// </summary>
        private void ApplyMinimized()
        {
            if (this.GetTemplateChild("PART_SelectedContentHost") is UIElement content)
            {
                content.Visibility = this.IsMinimized ? Visibility.Collapsed : Visibility.Visible;
            }
        }
    }
}
