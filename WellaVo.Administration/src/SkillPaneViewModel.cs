/*
 * Shows the skill types and the skills of the selected type, and opens SkillForm for adding,
 * editing or deleting a skill. SkillTypes and Skills have no backing field: each read queries a
 * new context and returns its Local collection. A raised Skills change therefore makes bindings
 * load a fresh list. Choosing a type refreshes Skills and enables Add, and choosing a skill
 * enables Edit and Delete. Each command shows the modal dialog, raises the Skills change, and then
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
    public class SkillPaneViewModel : PaneViewModelBase
    {
        private SkillType selectedSkillType;
        private Skill selectedSkill;

        public SkillPaneViewModel()
        {
            // Add needs a selected type, because SkillForm reads it from Parameters[0] to set the
            // new skill's TypeId.
            AddCommand = new DelegateCommand(OnAddCommand, () => selectedSkillType != null);
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedSkill != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedSkill != null);
        }

        public SkillType SelectedSkillType
        {
            get { return selectedSkillType; }
            set
            {
                if (Equals(selectedSkillType, value))
                    return;
                SetProperty(ref selectedSkillType, value);
                // Raising the Skills change makes bindings call the getter again, which queries
                // the skills of the new type.
                OnPropertyChanged(() => Skills);

                ((DelegateCommand)AddCommand).RaiseCanExecuteChanged();

                OnPropertyChanged("Skills");
            }
        }

        public ObservableCollection<SkillType> SkillTypes
        {
            get
            {
                using (var db = new WellaVoDbContext())
                {
                    db.SkillType.Load();
                    return db.SkillType.Local;
                }
            }
        }

        public ObservableCollection<Skill> Skills
        {
            get
            {
                ObservableCollection<Skill> result = null;

                // With no type selected the list is null rather than empty.
                if (SelectedSkillType == null)
                    return result;

                using (var db = new WellaVoDbContext())
                {
                    // The context is new, so after this filtered Load its Local collection holds
                    // only the skills of the selected type.
                    db.Skill
                        .Where(x => x.TypeId == SelectedSkillType.Id)
                        .Load();
                    result = db.Skill.Local;
                }

                return result;
            }
        }

        public Skill SelectedSkill
        {
            get { return selectedSkill; }
            set
            {
                if (Equals(selectedSkill, value))
                    return;
                SetProperty(ref selectedSkill, value);
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Skills runs a new query, so the match is a different object with the same Id; if no row
        /// has that Id, the selection becomes null, which disables Edit and Delete.
        /// </summary>
        private void SelectRow(int id)
        {
            SelectedSkill = Skills.SingleOrDefault(x => x.Id == id);
        }

        #region Commands

        [CommandSecurity]
        private void OnAddCommand()
        {
            // This holds the previous selection, not the skill just created, so that earlier
            // selection is restored after the dialog.
            var currID = SelectedSkill;
            var controller = new FormController<Skill, SkillForm>(0, DataAction.Create, null, SelectedSkillType);
            controller.ShowDialog();
            OnPropertyChanged(() => Skills);
            if (currID != null)
                SelectRow(currID.Id);
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (SelectedSkill == null)
                return;
            var currID = SelectedSkill.Id;
            // Editing opens the form with DataAction.Read; SkillFormViewModel.SaveChanges has no
            // case for it and relies on the loaded entity.
            var controller = new FormController<Skill, SkillForm>(SelectedSkill.Id, DataAction.Read, null, SelectedSkillType);
            controller.ShowDialog();
            OnPropertyChanged(() => Skills);
            SelectRow(currID);
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (SelectedSkill == null)
                return;
            var currID = SelectedSkill.Id;
            var controller = new FormController<Skill, SkillForm>(SelectedSkill.Id, DataAction.Delete, null, SelectedSkillType);
            controller.ShowDialog();
            // After a saved delete, SelectRow finds no row with currID and clears the selection.
            OnPropertyChanged(() => Skills);
            SelectRow(currID);
        }

        #endregion

        /// <summary>
        /// Both lists load on demand through their getters, so nothing is loaded here.
        /// </summary>
        public override void LoadViewModel()
        {
        }
    }
}
