/*
 * Holds three switches for a progress dialog: a sub-label, a cancel button and an indeterminate
 * bar.
 */
namespace WellaVo.Infrastructure
{
    /// <summary>
    /// What a progress dialog shows besides its label.
    /// </summary>
    public class ProgressDialogSettings
    {
        /// <summary>
        /// The values are set only here, and the private setters keep them unchanged afterwards.
        /// </summary>
        public ProgressDialogSettings(bool showSubLabel, bool showCancelButton, bool showProgressBarIndeterminate)
        {
            this.ShowSubLabel = showSubLabel;
            this.ShowCancelButton = showCancelButton;
            this.ShowProgressBarIndeterminate = showProgressBarIndeterminate;
        }

        public bool ShowSubLabel { get; private set; }

        public bool ShowCancelButton { get; private set; }

        public bool ShowProgressBarIndeterminate { get; private set; }
    }
}
