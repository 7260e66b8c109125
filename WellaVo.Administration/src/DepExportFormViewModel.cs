/*
 * Backs the DEP export dialog, which collects a date range and an email address and then asks the
 * web API to run the export. Property setters raise change events for the matching error flags.
 * When a binding reads the flag getters, they set the tooltip messages shown beside each input.
 * InitModel sets default dates. SaveChanges formats the dates, calls WebApiClient.ExportDEP under
 * a progress dialog, takes the result as DialogResult and shows an alert when the export did not
 * succeed.
 */
namespace WellaVo.Administration
{
    using System;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Windows;

    using WellaVo.Data;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;

    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// Represents the view model for the DEP Export dialog.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DepExportFormViewModel : FormViewModelBase<object>
    {
        /// <summary>
        /// The messages are looked up once, when the instance is created, so each dialog keeps the
        /// language that was active at that time.
        /// </summary>
        private string invalidDateTimeErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidDateTimeErrorMessage");

        private string invalidEmailAddressErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidEmailAddressErrorMessage");

        private string fieldIsRequiredMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:FieldIsRequired");

        private const string EmailRegEx = @"^[A-Za-z0-9]+[\._A-Za-z0-9-]+@([A-Za-z0-9]+[-\.]?[A-Za-z0-9]+)+(\.[A-Za-z0-9]+[-\.]?[A-Za-z0-9]+)*(\.[A-Za-z]{2,})$";

        private string email;

        /// <summary>
        /// Gets or sets Email.
        /// </summary>
        public string Email
        {
            get
            {
                return this.email;
            }

            set
            {
                if (string.Equals(this.email, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.SetProperty(ref this.email, value, "Email");
                // Sets the "invalid address" tooltip here. When a binding then reads EmailError,
                // raised below, its getter replaces the message with "field is required" if the
                // address is blank.
                this.InvalidEmailAddressToolTipMessage = this.IsEmailAddressValid() ? null : this.invalidEmailAddressErrorMessage;
                this.OnPropertyChanged(() => this.EmailError);
            }
        }

        private DateTime fromDate;

        /// <summary>
        /// Gets or sets FromDate.
        /// </summary>
        public DateTime FromDate
        {
            get
            {
                return this.fromDate;
            }

            set
            {
                if (this.fromDate == value)
                {
                    return;
                }

                this.fromDate = value;
                // Raising FromDateError makes a binding re-read it, and that getter is what
                // updates InvalidFromDateToolTipMessage.
                this.OnPropertyChanged(() => this.FromDateError);
                this.OnPropertyChanged(() => this.FromDate);
            }
        }

        private DateTime toDate;

        /// <summary>
        /// Gets or sets ToDate.
        /// </summary>
        public DateTime ToDate
        {
            get
            {
                return this.toDate;
            }

            set
            {
                if (this.toDate == value)
                {
                    return;
                }

                this.toDate = value;
                this.OnPropertyChanged(() => this.ToDateError);
                this.OnPropertyChanged(() => this.ToDate);
            }
        }

        /// <summary>
        /// Gets a flag indicating whether the date filter is valid.
        /// </summary>
        public bool FromDateError
        {
            get
            {
                // DateTime.MinValue is treated as "no date entered". The getter also sets the
                // tooltip as a side effect, so the tooltip is only current after the flag has been
                // read.
                var isValid = this.FromDate != DateTime.MinValue;
                this.InvalidFromDateToolTipMessage = isValid ? null : this.invalidDateTimeErrorMessage;
                return !isValid;
            }
        }

        /// <summary>
        /// Gets a flag indicating whether the date filter is valid.
        /// </summary>
        public bool ToDateError
        {
            get
            {
                // Works the same way as FromDateError, but for ToDate and its own tooltip.
                var isValid = this.ToDate != DateTime.MinValue;
                this.InvalidToDateToolTipMessage = isValid ? null : this.invalidDateTimeErrorMessage;
                return !isValid;
            }
        }

        /// <summary>
        /// Gets a flag indicating whether the email address is valid.
        /// </summary>
        public bool EmailError
        {
            get
            {
                // Only the blank case is handled here. A non-blank invalid address keeps the
                // message set by the Email setter.
                if (string.IsNullOrWhiteSpace(this.Email))
                {
                    this.InvalidEmailAddressToolTipMessage = this.fieldIsRequiredMessage;
                }

                return !this.IsEmailAddressValid();
            }
        }

        private string invalidFromDateToolTipMessage;

        /// <summary>
        /// Gets or sets InvalidFromDateToolTipMessage.
        /// </summary>
        public string InvalidFromDateToolTipMessage
        {
            get
            {
                return this.invalidFromDateToolTipMessage;
            }

            set
            {
                if (string.Equals(this.invalidFromDateToolTipMessage, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.invalidFromDateToolTipMessage = value;
                this.OnPropertyChanged(() => this.InvalidFromDateToolTipMessage);
            }
        }

        private string invalidToDateToolTipMessage;

        /// <summary>
        /// Gets or sets InvalidToDateToolTipMessage.
        /// </summary>
        public string InvalidToDateToolTipMessage
        {
            get
            {
                return this.invalidToDateToolTipMessage;
            }

            set
            {
                if (string.Equals(this.invalidToDateToolTipMessage, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.invalidToDateToolTipMessage = value;
                this.OnPropertyChanged(() => this.InvalidToDateToolTipMessage);
            }
        }

        private string invalidEmailAddressToolTipMessage;

        /// <summary>
        /// Gets or sets InvalidEmailAddressToolTipMessage.
        /// </summary>
        public string InvalidEmailAddressToolTipMessage
        {
            get
            {
                return this.invalidEmailAddressToolTipMessage;
            }

            set
            {
                if (string.Equals(this.invalidEmailAddressToolTipMessage, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.invalidEmailAddressToolTipMessage = value;
                this.OnPropertyChanged(() => this.InvalidEmailAddressToolTipMessage);
            }
        }
        /// <inheritdoc />
        public override void InitModel()
        {
            // By default the range runs from midnight today up to the current moment.
            this.FromDate = DateTime.Today;
            this.ToDate = DateTime.Now;
        }

        /// <inheritdoc />
        public override void SaveChanges()
        {
            // Invariant culture gives a fixed "MM/dd/yyyy HH:mm:ss" text, whatever the user's
            // regional settings.
            var sFromDate = this.FromDate.ToString(CultureInfo.InvariantCulture);
            var sToDate = this.ToDate.ToString(CultureInfo.InvariantCulture);
            var depExport = new DepExport { FromDate = sFromDate, ToDate = sToDate, Email = this.Email };
            // The flag starts false, so the alert below appears unless the export action set it to
            // true.
            var exported = false;
            ProgressDialog.Execute(Application.Current.Windows[0], "Exporting, please wait...", () =>
            {
                exported = WebApiClient.Instance.ExportDEP(depExport);
                // The dialog result follows the web API's answer, so a failed export leaves
                // DialogResult false.
                this.DialogResult = exported;
            }, "ValteMex");
            if (!exported)
            {
                Infrastructure.MessageService.MessageService.ShowAlertMessage("Exporting has failed");
            }
        }

        /// <inheritdoc />
        protected override bool IsModelValid()
        {
            // Applies the same rules as the three error flags but leaves the tooltips unchanged.
            // The order of the two dates is not compared.
            return this.FromDate != DateTime.MinValue && this.ToDate != DateTime.MinValue && this.IsEmailAddressValid();
        }

        private bool IsEmailAddressValid()
        {
            if (string.IsNullOrWhiteSpace(this.Email))
            {
                return false;
            }

            try
            {
                // The 100 ms timeout limits backtracking in the nested quantifiers of the pattern.
                // A timeout counts as an invalid address, not as an exception for the caller.
                return Regex.IsMatch(this.Email, EmailRegEx, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(100));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }
    }
}
