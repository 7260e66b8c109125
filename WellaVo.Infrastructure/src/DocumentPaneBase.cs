namespace WellaVo.Infrastructure
{
    using System;
    using System.Windows;
    using Telerik.Windows.Controls;

    /// <summary>
    /// Base of the document panes that the modules show in the Shell's main region. Activated and
    /// Deactivated follow IsActive, so a pane can hook its grid's reload only while it is in front.
    /// </summary>
    public class DocumentPaneBase : RadDocumentPane
    {
        public event EventHandler Activated;

        public event EventHandler Deactivated;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsActiveProperty)
            {
                var handler = (bool)e.NewValue ? this.Activated : this.Deactivated;
                handler?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
