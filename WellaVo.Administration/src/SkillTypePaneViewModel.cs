/*
 * Lists skill types in one lasting collection and opens SkillTypeForm for adding, editing or
 * deleting them. LoadData fills SkillTypes from the database by merging the loaded rows into the
 * existing collection. It keeps the selection by remembering its Id and finding the row with that
 * Id after the reload. Every command shows the dialog modally, calls LoadViewModel to refresh, and
 * selects a row again by Id.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SkillTypePaneViewModel : PaneViewModelBase
    {
        private SkillType _selectedSkillType;
        private ObservableCollection<SkillType> _skillTypes;

        public SkillTypePaneViewModel()
        {
            // Adding needs no selection, so Add is always enabled.
            AddCommand = new DelegateCommand(OnAddCommand);
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedSkillType != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedSkillType != null);
        }

        public ObservableCollection<SkillType> SkillTypes
        {
            get { return _skillTypes; }
            set
            {
                if (Equals(_skillTypes, value))
                    return;
                SetProperty(ref _skillTypes, value);
            }
        }

        /// <summary>
        /// Setting a new value re-evaluates Edit and Delete, which need a selection.
        /// </summary>
        public SkillType SelectedSkillType
        {
            get { return _selectedSkillType; }
            set
            {
                if (Equals(_selectedSkillType, value))
                    return;
                SetProperty(ref _selectedSkillType, value);
                ((DelegateCommand) EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand) DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>The selected row, under the name the Report button fills the report's variables from.</summary>
        public SkillType SelectedItem => SelectedSkillType;

        /// <summary>
        /// SkillTypes is created only on first use, and later reloads merge into that same
        /// collection instead of replacing it.
        /// </summary>
        protected override void LoadData(WellaVoDbContext db)
        {
            if (SkillTypes == null)
                SkillTypes = new ObservableCollection<SkillType>();

            // The Id is taken before the reload, because the row found after the merge may be a
            // different object; 0 means nothing was selected.
            var skillTypeID = SelectedSkillType != null ? SelectedSkillType.Id : 0;
            db.SkillType.Load();
            MergeLeftToRight(db.SkillType.Local, SkillTypes);
            // Example: with Id 7 selected, the row with Id 7 is selected again after the reload,
            // or null if it no longer exists.
            if (skillTypeID > 0 && SkillTypes != null)
                SelectedSkillType = SkillTypes.SingleOrDefault(x => x.Id == skillTypeID);
        }

        /// <summary>
        /// Clearing the selection first disables Edit and Delete; Clear needs SkillTypes to exist,
        /// which LoadData ensures.
        /// </summary>
        public override void ResetViewModel()
        {
            SelectedSkillType = null;
            SkillTypes.Clear();
        }

        private void SelectRow(int id)
        {
            SelectedSkillType = SkillTypes.SingleOrDefault(x => x.Id == id);
        }

        #region Commands

        [CommandSecurity]
        private void OnAddCommand()
        {
            // This holds the previous selection, so after an add that row is selected again, not
            // the new type.
            var currID = SelectedSkillType;
            var controller = new FormController<SkillType, SkillTypeForm>(0, DataAction.Create, null);
            controller.ShowDialog();
            LoadViewModel();
            if (currID != null)
                SelectRow(currID.Id);
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (SelectedSkillType == null)
                return;
            var currID = SelectedSkillType.Id;
            // Editing opens the form with DataAction.Read, the same action the skill pane uses for
            // edits.
            var controller = new FormController<SkillType, SkillTypeForm>(SelectedSkillType.Id, DataAction.Read);
            controller.ShowDialog();
            LoadViewModel();
            SelectRow(currID);
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (SelectedSkillType == null)
                return;
            var currID = SelectedSkillType.Id;
            var controller = new FormController<SkillType, SkillTypeForm>(SelectedSkillType.Id, DataAction.Delete);
            controller.ShowDialog();
            // After a saved delete, SelectRow finds no row with currID and sets the selection to
            // null.
            LoadViewModel();
            SelectRow(currID);
        }

        #endregion
    }
}
