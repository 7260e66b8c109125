/*
 * Drives the edit dialog for one number series and its two child lists, the series' lines and its
 * links. InitModel fills both lists from the shared DbContext's local cache. It then creates a new
 * NrSeries or loads the one with EditObjectId, and checks the pattern. Each line or link command
 * opens a modal FormController on the same DbContext, then rebuilds the affected list and
 * reselects the row by the id it captured before the dialog. The selection setters re-query their
 * commands' enabled state, and SaveChanges adds or removes the series according to DataAction
 * before committing through the base class.
 */
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel.Composition;
using System.Data.Entity;
using WellaVo.Infrastructure;
using WellaVo.Data.Models;
using System.Collections.ObjectModel;
using WellaVo.Infrastructure.MessageService;
using WPFLocalizeExtension.Extensions;
using Telerik.Windows.Controls;
using WellaVo.Data.NumberSeries;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;

namespace WellaVo.Administration
{
    /// <summary>
    /// MEF NonShared creation gives every import its own instance, so selections, lists and the
    /// edited series are never shared between open dialogs.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NumberSeriesFormViewModel : FormViewModelBase<NrSeries>
    {
        #region Constructor

        /// <summary>
        /// Commands built with a predicate are re-queried only from the SelectedItem and
        /// SelectedEntity setters; the add and help commands have no predicate and stay enabled.
        /// </summary>
        public NumberSeriesFormViewModel()
        {
            AddNrSeriesLineCommand = new DelegateCommand(OnAddNrSeriesLineCommand);
            DeleteNrSeriesLineCommand = new DelegateCommand(OnDeleteNrSeriesLineCommand, CanExecuteDeleteNrSeriesLineCommand);
            UpdateNrSeriesLineCommand = new DelegateCommand(OnUpdateNrSeriesLineCommand, CanExecuteUpdateNrSeriesLineCommand);
            // Cancelling applies only to a selected line that is still open and not already
            // cancelled.
            CancelNrSeriesLineCommand = new DelegateCommand(OnCancelNrSeriesLineCommand, () => SelectedItem != null && SelectedItem.IsOpen && !SelectedItem.Cancelled);
            AddNrSeriesLinkCommand = new DelegateCommand(OnAddNrSeriesLinkCommand);
            DeleteNrSeriesLinkCommand = new DelegateCommand(OnDeleteNrSeriesLinkCommand, () => SelectedEntity != null);
            UpdateNrSeriesLinkCommand = new DelegateCommand(OnUpdateNrSeriesLinkCommand, () => SelectedEntity != null);
            HelpCommand = new DelegateCommand(OnHelpCommand);
        }

        /// <summary>
        /// The flag is set on the entity tracked by the shared DbContext; nothing is written to the
        /// database here, so the change is stored only when the series form saves.
        /// </summary>
        private void OnCancelNrSeriesLineCommand()
        {
            MessageService.ShowPromptDialog(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CancelNrSeriesLinePromptMessage"),
                (s, e) =>
                {
                    // DialogResult is a nullable bool, so a closed or dismissed prompt (null)
                    // counts the same as a refusal.
                    if (e.DialogResult == true)
                    {
                        SelectedItem.Cancelled = true;
                    }
                });
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The title is built from the localized label and the current series name, for example
        /// "Number series - Invoices".
        /// </summary>
        public string Header => $"{LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeries")} - {EditObject.Name}";

        private DelegateCommand helpCommand;
        public DelegateCommand HelpCommand
        {
            get { return helpCommand; }
            set
            {
                if (Equals(helpCommand, value))
                {
                    return;
                }

                helpCommand = value;
                OnPropertyChanged("HelpCommand");
            }
        }

        private DelegateCommand addNrSeriesLineCommand;
        private DelegateCommand updateNrSeriesLineCommand;
        private DelegateCommand deleteNrSeriesLineCommand;
        private DelegateCommand cancelNrSeriesLineCommand;
        private DelegateCommand addNrSeriesLinkCommand;
        private DelegateCommand updateNrSeriesLinkCommand;
        private DelegateCommand deleteNrSeriesLinkCommand;
        private bool canCancel;
        public ObservableCollection<NrSeriesLink> NrSeriesLinkEntities
        {
            get { return nrSeriesLinkEntities; }
            set
            {
                if (Equals(nrSeriesLinkEntities, value))
                {
                    return;
                }

                SetProperty(ref nrSeriesLinkEntities, value);
            }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                if (string.Equals(errorMessage, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref errorMessage, value);
            }
        }

        private string headerText;
        public string HeaderText
        {
            get { return headerText; }
            set
            {
                if (string.Equals(headerText, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                headerText = value;
                OnPropertyChanged("HeaderText");
            }
        }

        /// <summary>
        /// The getter reads EditObject.Pattern, but the early-return check compares against the
        /// field holding the last value set through this property.
        /// </summary>
        public string Pattern
        {
            get { return this.EditObject.Pattern; }
            set
            {
                if (string.Equals(pattern, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref pattern, value);
                this.EditObject.Pattern = pattern;
                // ValidatePattern reads EditObject.Pattern, so the write-through above must happen
                // before this call, or the previous pattern would be checked.
                IsPatternValid = ValidatePattern();
            }
        }

        public bool PatternReadOnly
        {
            get
            {
                // Read-only only when editing and a line of this series has both a last number and
                // a last date used; changing the pattern after numbers were issued would mismatch
                // them. Any number of lines per series may carry usage.
                return DataAction == WellaVo.Infrastructure.DataAction.Edit &&
                             DbContext.NrSeriesLine.Local.Any(x => x.NrSeriesId == EditObject.Id && !string.IsNullOrWhiteSpace(x.LastNoUsed) && x.LastDateUsed != null);
            }
        }

        private bool isPatternValid;
        /// <summary>
        /// ErrorMessage is updated only when the validity actually changes. The field starts false,
        /// so a first validation that also returns false leaves the message untouched; InitModel
        /// sets it explicitly for that case.
        /// </summary>
        public bool IsPatternValid
        {
            get { return isPatternValid; }
            set
            {
                if (isPatternValid == value)
                {
                    return;
                }

                // Any transition to valid clears ErrorMessage, whatever text it held.
                if (!value)
                {
                    ErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidPattern");
                }
                else
                {
                    ErrorMessage = string.Empty;
                }

                SetProperty(ref isPatternValid, value);
            }
        }

        public DelegateCommand AddNrSeriesLineCommand
        {
            get { return addNrSeriesLineCommand; }
            set
            {
                if (Equals(addNrSeriesLineCommand, value))
                {
                    return;
                }

                addNrSeriesLineCommand = value;
                OnPropertyChanged("AddNrSeriesLineCommand");
            }
        }

        public DelegateCommand UpdateNrSeriesLineCommand
        {
            get { return updateNrSeriesLineCommand; }
            set
            {
                if (Equals(updateNrSeriesLineCommand, value))
                {
                    return;
                }

                updateNrSeriesLineCommand = value;
                OnPropertyChanged("UpdateNrSeriesLineCommand");
            }
        }

        public DelegateCommand DeleteNrSeriesLineCommand
        {
            get { return deleteNrSeriesLineCommand; }
            set
            {
                if (Equals(deleteNrSeriesLineCommand, value))
                {
                    return;
                }

                deleteNrSeriesLineCommand = value;
                OnPropertyChanged("DeleteNrSeriesLineCommand");
            }
        }

        public DelegateCommand CancelNrSeriesLineCommand
        {
            get { return cancelNrSeriesLineCommand; }
            set
            {
                if (Equals(cancelNrSeriesLineCommand, value))
                {
                    return;
                }

                cancelNrSeriesLineCommand = value;
                OnPropertyChanged("CancelNrSeriesLineCommand");
            }
        }

        public DelegateCommand AddNrSeriesLinkCommand
        {
            get { return addNrSeriesLinkCommand; }
            set
            {
                if (Equals(addNrSeriesLinkCommand, value))
                {
                    return;
                }

                addNrSeriesLinkCommand = value;
                OnPropertyChanged("AddNrSeriesLinkCommand");
            }
        }

        public DelegateCommand UpdateNrSeriesLinkCommand
        {
            get { return updateNrSeriesLinkCommand; }
            set
            {
                if (Equals(updateNrSeriesLinkCommand, value))
                {
                    return;
                }

                updateNrSeriesLinkCommand = value;
                OnPropertyChanged("UpdateNrSeriesLinkCommand");
            }
        }

        public DelegateCommand DeleteNrSeriesLinkCommand
        {
            get { return deleteNrSeriesLinkCommand; }
            set
            {
                if (Equals(deleteNrSeriesLinkCommand, value))
                {
                    return;
                }

                deleteNrSeriesLinkCommand = value;
                OnPropertyChanged("DeleteNrSeriesLinkCommand");
            }
        }

        private NrSeriesLink selectedEntity;
        /// <summary>
        /// Changing the selected link re-evaluates the update and delete link commands, whose
        /// predicates only test for a selection.
        /// </summary>
        public NrSeriesLink SelectedEntity
        {
            get { return selectedEntity; }
            set
            {
                if (Equals(selectedEntity, value))
                {
                    return;
                }

                SetProperty(ref selectedEntity, value);
                UpdateNrSeriesLinkCommand.RaiseCanExecuteChanged();
                DeleteNrSeriesLinkCommand.RaiseCanExecuteChanged();
            }
        }

        private NrSeriesLine selectedItem;
        /// <summary>
        /// Changing the selected line re-evaluates all three line commands whose predicates depend
        /// on this line's state.
        /// </summary>
        public NrSeriesLine SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value))
                {
                    return;
                }

                SetProperty(ref selectedItem, value);
                DeleteNrSeriesLineCommand.RaiseCanExecuteChanged();
                UpdateNrSeriesLineCommand.RaiseCanExecuteChanged();
                CancelNrSeriesLineCommand.RaiseCanExecuteChanged();
            }
        }

        public bool CanCancel
        {
            get { return canCancel; }
            set
            {
                if (canCancel == value)
                {
                    return;
                }

                canCancel = value;
                OnPropertyChanged("CanCancel");
            }
        }

        private ObservableCollection<NrSeriesLine> lines = null;
        private string pattern;
        private string errorMessage;
        private ObservableCollection<NrSeriesLink> nrSeriesLinkEntities;
        private List<NrSeriesEntity> availalbeNrSeriesEntities;

        /// <summary>
        /// LoadData replaces this collection on every reload instead of editing it, so bindings see
        /// a fresh list each time; it stays null until InitModel runs.
        /// </summary>
        public ObservableCollection<NrSeriesLine> NrSeriesLines
        {
            get
            {
                return lines;
            }
            set
            {
                if (Equals(this.NrSeriesLines, value))
                {
                    return;
                }

                SetProperty(ref lines, value);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Both lists are filtered by EditObjectId, so they can be loaded before EditObject itself
        /// is assigned.
        /// </summary>
        public override void InitModel()
        {
            ErrorMessage = null;

            LoadData();
            LoadNrSeriesLinkDetails();
            if (DataAction == DataAction.New)
            {
                EditObject = new NrSeries();
            }
            else
            {
                // Load fills the local cache; SingleOrDefault then queries the set and yields null
                // when no row has the id, or throws if several do.
                DbContext.NrSeries.Load();
                EditObject = DbContext.NrSeries.SingleOrDefault(x => x.Id == EditObjectId);
            }

            // Validation must follow the EditObject assignment because it reads the pattern from
            // the entity.
            IsPatternValid = ValidatePattern();
            HeaderText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesLine");
            if (!IsPatternValid)
            {
                ErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidPattern");
            }
        }

        /// <summary>
        /// Edit needs no case here because the entity is already tracked and its changes are picked
        /// up on commit. DialogResult is reached only when the base save succeeds.
        /// </summary>
        public override void SaveChanges()
        {

            switch (DataAction)
            {
                case DataAction.New:
                    DbContext.NrSeries.Add(EditObject);
                    break;

                case DataAction.Delete:
                    DbContext.NrSeries.Remove(EditObject);
                    break;
            }

            try
            {
                base.SaveChanges();
            }
            catch (Exception e)
            {
                // The original exception is kept as the inner exception, while the message shown
                // is the translated one.
                throw new Exception(GetErrorMessage(e), e);
            }

            DialogResult = true;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Entity validation runs first and short-circuits; the base class's DisableSave must also
        /// return false and the pattern must be valid.
        /// </summary>
        protected override bool IsModelValid()
        {
            return DbContext.Entry(EditObject).GetValidationResult().IsValid &&
                    !DisableSave(false) &&
                    IsPatternValid;
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Walks to the innermost exception to test its message, but when it does not match,
        /// returns the outermost exception's message, not the innermost one.
        /// </summary>
        private string GetErrorMessage(Exception e)
        {
            string result = null;
            Exception exe = e;
            while (exe.InnerException != null)
            {
                exe = exe.InnerException;
            }
            // string.Compare with ignoreCase true matches "invalid date period" in any letter
            // case, and the result is replaced by a localized text.
            if (string.Compare(exe.Message, "Invalid Date Period", true) == 0)
            {
                // hantera valideringsprolemet här.
                result = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesInvalidDatePeriod");
            }
            else
            {
                result = e.Message;
            }

            return result;
        }


        /// <summary>
        /// The id is captured first because LoadData swaps the collection; the dialog receives the
        /// series pattern so the line form can work with it.
        /// </summary>
        private void OnUpdateNrSeriesLineCommand()
        {
            var id = SelectedItem.Id;
            var formController = new FormController<NrSeriesLine, NumberSeriesLineForm>(SelectedItem, DataAction.Edit, this.DbContext, this.EditObject.Pattern);
            formController.ShowDialog();

            LoadData();
            SelectRow(id);
        }

        /// <summary>
        /// If the dialog removes the line, the reloaded list no longer contains it, FirstOrDefault
        /// yields null and the line commands become disabled.
        /// </summary>
        private void OnDeleteNrSeriesLineCommand()
        {
            var id = SelectedItem.Id;
            var formController = new FormController<NrSeriesLine, NumberSeriesLineForm>(SelectedItem, DataAction.Delete, this.DbContext, this.EditObject.Pattern);
            formController.ShowDialog();

            LoadData();
            SelectRow(id);
        }

        /// <summary>
        /// A new line defaults to this series, an increment of 1 and today's start date. Afterwards
        /// the previously selected row, not the new line, is reselected; with no prior selection
        /// the id is 0.
        /// </summary>
        private void OnAddNrSeriesLineCommand()
        {
            var id = 0;
            if (SelectedItem != null)
            {
                id = SelectedItem.Id;
            }

            var formController = new FormController<NrSeriesLine, NumberSeriesLineForm>(
                new NrSeriesLine { NrSeriesId = this.EditObject.Id, IncrementBy = 1, StartDate = DateTime.Today },
                DataAction.New, this.DbContext, this.EditObject.Pattern);

            formController.ShowDialog();

            LoadData();
            SelectRow(id);
        }

        /// <summary>
        /// Filtering the local cache instead of querying the database means lines added, edited or
        /// removed by the dialogs on this context show up before anything is saved.
        /// </summary>
        private void LoadData()
        {
            DbContext.NrSeriesLine.Load();

            NrSeriesLines = new ObservableCollection<NrSeriesLine>(
               this.DbContext.NrSeriesLine.Local.Where(x => x.NrSeriesId == EditObjectId));

            // Line usage may have changed in the dialog, so the pattern's read-only state is
            // re-announced after each reload.
            OnPropertyChanged(() => this.PatternReadOnly);
        }

        /// <summary>
        /// Same reload approach as LoadData, for the links of this series.
        /// </summary>
        private void LoadNrSeriesLinkDetails()
        {
            DbContext.NrSeriesLink.Load();

            this.NrSeriesLinkEntities = new ObservableCollection<NrSeriesLink>(
                DbContext.NrSeriesLink.Local.Where(x => x.NrSeriesId == EditObjectId));
        }

        private void SelectRow(int id)
        {
            // New unsaved lines all share zero, so the first line with the id is selected.
            this.SelectedItem = this.NrSeriesLines.FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Link counterpart of SelectRow; a removed link leaves the selection null, which disables
        /// the update and delete link commands.
        /// </summary>
        private void SelectDetail(int id)
        {
            this.SelectedEntity = this.NrSeriesLinkEntities.FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// A new helper is built for the current pattern on every call, so the result always
        /// reflects the latest text.
        /// </summary>
        private bool ValidatePattern()
        {
            var nrSeriesHelper = new NumberSeriesHelper(this.EditObject.Pattern);
            return nrSeriesHelper.IsPatternValid();
        }

        /// <summary>
        /// Link forms receive the link id rather than the entity, plus the series id and the list
        /// of available entities.
        /// </summary>
        private void OnUpdateNrSeriesLinkCommand()
        {
            var id = SelectedEntity.Id;
            var formController = new FormController<NrSeriesLink, NumberSeriesLinkForm>(SelectedEntity.Id, DataAction.Edit, this.DbContext,
                this.EditObject.Id, this.availalbeNrSeriesEntities);
            formController.ShowDialog();

            LoadNrSeriesLinkDetails();
            SelectDetail(id);
        }

        private void OnDeleteNrSeriesLinkCommand()
        {
            // Unlike add and update, the delete dialog is not given the available-entity list.
            var id = SelectedEntity.Id;
            var formController = new FormController<NrSeriesLink, NumberSeriesLinkForm>(SelectedEntity.Id, DataAction.Delete, this.DbContext,
                this.EditObject.Id);
            formController.ShowDialog();

            LoadNrSeriesLinkDetails();
            SelectDetail(id);
        }

        private void OnAddNrSeriesLinkCommand()
        {
            var id = (SelectedEntity != null) ? SelectedEntity.Id : 0;
            var formController = new FormController<NrSeriesLink, NumberSeriesLinkForm>(0, DataAction.New, this.DbContext, this.EditObject.Id,
                this.availalbeNrSeriesEntities);
            formController.ShowDialog();

            LoadNrSeriesLinkDetails();
            SelectDetail(id);
        }

        /// <summary>
        /// The help form is opened as a New action with id 0 on the same context.
        /// </summary>
        private void OnHelpCommand()
        {
            var formController = new FormController<NrSeries, NrSeriesHelpForm>(0, DataAction.New, this.DbContext);
            formController.ShowDialog();
        }

        /// <summary>
        /// Only a line that has never issued a number (LastNoUsed is null) may be deleted.
        /// </summary>
        private bool CanExecuteDeleteNrSeriesLineCommand()
        {
            return SelectedItem != null &&
                   SelectedItem.LastNoUsed == null;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||. An open, uncancelled line is always editable. A closed
        /// one is editable only when every line is closed and no other line has pending changes.
        /// For example, with three closed lines and one of the others modified, updating the
        /// selected line stays disabled until the changes are saved.
        /// </summary>
        private bool CanExecuteUpdateNrSeriesLineCommand()
        {
            return SelectedItem != null &&
                   !SelectedItem.Cancelled &&
                   (SelectedItem.IsOpen ||
                   AreAllClosed() && !HasChangedLines(SelectedItem));
        }

        /// <summary>
        /// Compares the closed count with the total, so an empty list also yields true (0 == 0).
        /// </summary>
        public bool AreAllClosed()
        {
            return this.NrSeriesLines.Count(x => !x.IsOpen) == this.NrSeriesLines.Count;
        }

        /// <summary>
        /// Uses reference inequality to skip the given line; any other line whose entry state is
        /// Added, Modified or anything but Unchanged counts as changed.
        /// </summary>
        public bool HasChangedLines(NrSeriesLine currentLine)
        {
            return this.NrSeriesLines.Count(x => x != currentLine && DbContext.Entry(x).State != System.Data.Entity.EntityState.Unchanged) > 0;
        }

        #endregion


    }
}
