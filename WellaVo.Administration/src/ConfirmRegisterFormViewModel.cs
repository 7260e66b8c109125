/*
 * View model for an OK/Cancel confirmation dialog. Each command records the choice in DialogResult
 * and then calls CloseAction, if one has been assigned, so the host can close the window and read
 * the result. MEF creates a new instance for each import (NonShared), so each dialog starts with
 * its own result of false.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;

namespace WellaVo.Administration
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class ConfirmRegisterFormViewModel : BindableBase
    {
        #region Constructor

        public ConfirmRegisterFormViewModel()
        {
            // The field is already false, so this setter returns early and raises no change.
            // Cancel and a close without either command both read as false.
            DialogResult = false;
            OkCommand = new DelegateCommand<object>(OkCommandExecute);
            CancelCommand = new DelegateCommand(CancelCommandExecute);
        }

        #endregion

        #region Propeties

        public ICommand OkCommand
        {
            get { return okCommand; }
            private set
            {
                if (Equals(okCommand, value)) return;
                okCommand = value;
                OnPropertyChanged("OkCommand");
            }
        }

        public ICommand CancelCommand
        {
            get { return cancelCommand; }
            private set
            {
                if (Equals(cancelCommand, value)) return;
                cancelCommand = value;
                OnPropertyChanged("CancelCommand");
            }
        }

        /// <summary>
        /// Supplied by whoever hosts the dialog. While it is null, both commands only update
        /// DialogResult and nothing closes.
        /// </summary>
        public Action CloseAction
        {
            get { return closeAction; }
            set
            {
                if (Equals(closeAction, value)) return;
                closeAction = value;
                OnPropertyChanged("CloseAction");
            }
        }

        public bool DialogResult
        {
            get { return dialogResult; }
            set
            {
                if (dialogResult == value) return;
                dialogResult = value;
                OnPropertyChanged("DialogResult");
            }
        }

        #endregion

        #region Command Methods

        /// <summary>
        /// Empty, so calling it has no effect on the dialog's state.
        /// </summary>
        public void InitModel()
        { }

        /// <summary>
        /// The command parameter is ignored. DialogResult is set before CloseAction runs, so code
        /// reacting to the close already sees true.
        /// </summary>
        private void OkCommandExecute(object parameter)
        {
            DialogResult = true;
            if (CloseAction != null) CloseAction();
        }

        private void CancelCommandExecute()
        {
            DialogResult = false;
            if (CloseAction != null) CloseAction();
        }

        #endregion

        #region Fields

        private ICommand okCommand;
        private ICommand cancelCommand;
        private Action closeAction;
        private bool dialogResult;

        #endregion
    }
}
