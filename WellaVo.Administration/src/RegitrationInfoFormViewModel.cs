/*
 * View model for an informational dialog. It shows DialogMessage and offers OK and Cancel
 * commands. Each command stores the choice in DialogResult and then calls CloseAction, if set, so
 * the host can close the window. MEF creates a new instance for each import, so messages and
 * results are not shared between dialogs.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;

namespace WellaVo.Administration
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class RegitrationInfoFormViewModel : BindableBase
    {
        #region Constructor

        public RegitrationInfoFormViewModel()
        {
            // The field already defaults to false, so this raises no change. Any close other than
            // OK reads as false.
            DialogResult = false;
            OkCommand = new DelegateCommand<object>(OkCommandExecute);
            CancelCommand = new DelegateCommand(CancelCommandExecute);
        }

        #endregion

        #region Propeties

        public string DialogMessage
        {
            get { return dialogMessage; }
            set
            {
                // An ordinal comparison, so a message differing only in letter case still counts
                // as a change. Two nulls are equal and raise nothing.
                if (string.Equals(dialogMessage, value, StringComparison.Ordinal)) return;
                dialogMessage = value;
                OnPropertyChanged("DialogMessage");
            }
        }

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
        /// Left for the host to assign. While it is null, the commands only update DialogResult.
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

        public void InitModel()
        { }

        /// <summary>
        /// The parameter is unused. The result is stored before CloseAction so that close handlers
        /// read true.
        /// </summary>
        private void OkCommandExecute(object parameter)
        {
            DialogResult = true;
            if (CloseAction != null) CloseAction();
        }

        /// <summary>
        /// Sets false explicitly, so Cancel overrides any earlier OK if the dialog stayed open.
        /// </summary>
        private void CancelCommandExecute()
        {
            DialogResult = false;
            if (CloseAction != null) CloseAction();
        }

        #endregion

        #region Fields

        private string dialogMessage;
        private ICommand okCommand;
        private ICommand cancelCommand;
        private Action closeAction;
        private bool dialogResult;

        #endregion
    }
}
