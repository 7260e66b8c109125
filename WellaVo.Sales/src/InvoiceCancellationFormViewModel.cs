/*
 * A dialog model for cancelling an invoice: the user chooses "Invoice" or "Credit Note" and gives
 * a reason. InitModel reads a payment method string from the first parameter, builds the choice
 * list and preselects its first entry. SaveChanges marks the dialog as accepted and hands back the
 * choice and the reason together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Sales
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class InvoiceCancellationFormViewModel : FormViewModelBase<Invoice>
    {
        private string _selectedItem;
        private string _reasonToCancel;
        private List<string> _selectionList;

        public InvoiceCancellationFormViewModel()
        {
        }

        public string SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (string.Equals(_selectedItem, value, StringComparison.Ordinal)) { return; }
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        public string ReasonToCancel
        {
            get { return _reasonToCancel; }
            set
            {
                if (string.Equals(_reasonToCancel, value, StringComparison.Ordinal)) { return; }
                _reasonToCancel = value;
                OnPropertyChanged("ReasonToCancel");
            }
        }

        public List<string> SelectionList
        {
            get { return _selectionList; }
            set
            {
                // List<string> does not override Equals, so this is a reference check: assigning a
                // new list always notifies, while Add on the current list raises nothing.
                if (Equals(_selectionList, value)) return;
                _selectionList = value;
                OnPropertyChanged("SelectionList");
            }
        }

        public override void InitModel()
        {
            DialogResult = false;
            IsDetail = false;

            // init selection on form 
            var paymentMethod = Parameters[0] as string;
            SelectionList = new List<string>();

            SelectionList.Add("Invoice");
            // A null or blank payment method leaves "Invoice" as the only choice. This also
            // happens when Parameters[0] is not a string, because the as cast then yields null.
            if (!string.IsNullOrWhiteSpace(paymentMethod))
            {
                // The third argument makes the comparison ignore case, so "cash" or "CHEQUE" also
                // match. Any other non-blank method adds the credit note choice.
                if (string.Compare(paymentMethod, PaymentMethodEnum.Cash.ToString(), true) != 0 &&
                    string.Compare(paymentMethod, PaymentMethodEnum.Cheque.ToString(), true) != 0)
                {
                    SelectionList.Add("Credit Note");
                }
            }
            // This is always "Invoice", since it is added first.
            SelectedItem = SelectionList[0];
        }

        public override void SaveChanges()
        {
            DialogResult = true;
            // Item1 is the chosen option and Item2 the reason, which stays null if the user typed
            // nothing.
            ReturnValue = Tuple.Create(SelectedItem, ReasonToCancel);
        }
    }
}
