/*
 * A user control that checks a VAT number for a country code. Its check command looks the country
 * up in the database. For EU members it calls the VIES checkVat service, which returns validity,
 * company name and address. For other countries it only requires both values to be non-blank. The
 * outcome goes to the IsValid dependency property, InfoText shows either the error or the name and
 * address, and a message box reports the result.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.MasterData.eu.europa.ec.ViesVatCheck;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.MasterData
{
    public partial class VatNumberControl : UserControl, INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The CLR wrappers below raise PropertyChanged only when set through the wrapper. A
        /// binding or a direct SetValue updates the dependency property without that notification.
        /// </summary>
        public static readonly DependencyProperty CountryCodeProperty = DependencyProperty.Register(
            "CountryCode", typeof (string), typeof (VatNumberControl),
            new FrameworkPropertyMetadata((string) null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty VatNumberProperty = DependencyProperty.Register(
            "VatNumber", typeof (string), typeof (VatNumberControl),
            new FrameworkPropertyMetadata((string) null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            "IsReadOnly", typeof (bool), typeof (VatNumberControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Defaults to true, so a number that has never been checked counts as valid.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register(
            "IsValid", typeof (bool), typeof (VatNumberControl),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Holds the raw VIES result from the last check, and the message box icon is chosen from
        /// it. The IsValid getter reads the dependency property instead.
        /// </summary>
        private bool isValid = true;
        private string companyName;
        private string address;
        private string error;
        private ICommand checkVatCommand;

        public VatNumberControl()
        {
            // The command is assigned before InitializeComponent, so it already exists when the
            // XAML is loaded.
            CheckVatCommand = new DelegateCommand(CheckVatCommandExecute);
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand CheckVatCommand
        {
            get { return checkVatCommand; }
            set
            {
                if (Equals(checkVatCommand, value)) return;
                checkVatCommand = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsReadOnly
        {
            get { return (bool) GetValue(IsReadOnlyProperty); }
            set
            {
                if (IsReadOnly == value) return;
                SetValue(IsReadOnlyProperty, value);
                NotifyPropertyChanged();
            }
        }

        public string CountryCode
        {
            get { return (string) GetValue(CountryCodeProperty); }
            set
            {
                if (string.Equals(CountryCode, value, StringComparison.Ordinal)) return;
                SetValue(CountryCodeProperty, value);
                NotifyPropertyChanged();
            }
        }

        public string VatNumber
        {
            get { return (string) GetValue(VatNumberProperty); }
            set
            {
                if (string.Equals(VatNumber, value, StringComparison.Ordinal)) return;
                SetValue(VatNumberProperty, value);
                NotifyPropertyChanged();
            }
        }

        public string CompanyName
        {
            get { return companyName; }
            set
            {
                if (string.Equals(companyName, value, StringComparison.Ordinal)) return;
                companyName = value;
                // InfoText is computed, so every change to CompanyName, Address or Error raises
                // its notification explicitly.
                NotifyPropertyChanged(nameof(InfoText));
                NotifyPropertyChanged();
            }
        }

        public string Address
        {
            get { return address; }
            set
            {
                if (string.Equals(address, value, StringComparison.Ordinal)) return;
                address = value;
                NotifyPropertyChanged(nameof(InfoText));
                NotifyPropertyChanged();
            }
        }

        public string InfoText
        {
            get { return GetInfoText(); }
        }

        public bool IsValid
        {
            get { return (bool) GetValue(IsValidProperty); }
            set
            {
                if (isValid == value) return;
                SetValue(IsValidProperty, value);
                NotifyPropertyChanged();
            }
        }

        public string Error
        {
            get { return error; }
            set
            {
                if (string.Equals(error, value, StringComparison.Ordinal)) return;
                error = value;
                NotifyPropertyChanged(nameof(InfoText));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// IDataErrorInfo indexer that returns null for every column, so no per-property validation
        /// errors are reported. The Error property carries the service failure message instead.
        /// </summary>
        public string this[string columnName]
        {
            get { return null; }
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        }

        /// <summary>
        /// An error message takes precedence. Otherwise name and address appear on two lines: name
        /// N and address A give "N", a newline, then "A".
        /// </summary>
        protected string GetInfoText()
        {
            return !string.IsNullOrEmpty(Error) ? Error : $"{CompanyName}{Environment.NewLine}{Address}";
        }

        /// <summary>
        /// The country is matched case-insensitively by code, so an unknown code counts as non-EU.
        /// SingleOrDefault throws if several countries share the code, and this lookup sits outside
        /// the try.
        /// </summary>
        private void CheckVatCommandExecute()
        {
            var checkVatService = new checkVatService();
            isValid = false;
            var countryCode = CountryCode;
            var vatNumber = VatNumber;
            var isEUMember = false;
            using (var dbContext = new WellaVoDbContext())
            {
                var country = dbContext.Country.SingleOrDefault(x => string.Compare(x.Code, countryCode, true) == 0);
                isEUMember = country != null && country.EuMembership;
            }

            try
            {
                // Name and address are cleared through their fields, so they raise no
                // notifications until InfoText is raised below. Error is cleared through its
                // setter.
                companyName = null;
                address = null;
                Error = null;
                if (isEUMember)
                {
                    // countryCode and vatNumber are local copies passed by ref. Anything the
                    // service writes back does not reach CountryCode or VatNumber.
                    checkVatService.checkVat(ref countryCode, ref vatNumber, out isValid, out companyName, out address);
                    SetValue(IsValidProperty, isValid);
                }
                else
                {
                    // Non-EU countries are only checked for non-blank input. The isValid field
                    // stays false here, so the message box shows the error icon even when IsValid
                    // is set to true.
                    SetValue(IsValidProperty,
                        !string.IsNullOrWhiteSpace(countryCode) && !string.IsNullOrWhiteSpace(vatNumber));
                }
            }
            catch (Exception ex)
            {
                // A service failure leaves IsValid at its previous value and shows the exception
                // message through InfoText.
                Error = ex.Message;
            }

            NotifyPropertyChanged(nameof(InfoText));
            // UpdateSource writes the current tooltip value of the btnCheck button back to its
            // binding source.
            var btn = FindName("btnCheck") as Button;
            var be = btn.GetBindingExpression(ToolTipProperty);
            be.UpdateSource();

            var msgTitle = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:VATNumberCheck");
            MessageBox.Show(InfoText, msgTitle, MessageBoxButton.OK,
                isValid && isEUMember ? MessageBoxImage.Information : MessageBoxImage.Error);
        }
    }
}
