/*
 * Drives a dialog that links a skill with a level to an employee, through three cascading choices:
 * a skill type, a skill of that type, and one of that skill's levels. Setting SelectedSkillType
 * refills the skill list and clears the skill and level; setting SelectedSkill refills Levels from
 * the skill's comma-separated text, clears the level and checks whether the employee already has
 * that skill. Skills already linked to the employee are read from the context's local SkillLink
 * cache and are either left out of the list or flagged. InitModel must run first, since it sets
 * EditObject, which the selection handlers read; SaveChanges then writes the choices back and adds
 * or removes the link according to DataAction.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

using WPFLocalizeExtension.Extensions;

namespace WellaVo.Employee
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EmployeeSkillFormViewModel : FormViewModelBase<SkillLink>
    {
        #region Private properties

        private Skill _selectedSkill;

        private SkillType _selectedSkillType;

        private string _selectedLevel;

        private ObservableCollection<SkillType> _skillType;

        private ObservableCollection<Skill> _skill;

        private ObservableCollection<string> _levels;

        private bool _isSelectSkillEnabled;

        private bool _isSelectLevelEnabled;

        /// <summary>
        /// True when the chosen skill is already linked to this employee by some link other than
        /// the one being edited; it blocks the level picker and makes IsModelValid fail.
        /// </summary>
        private bool _isSkillAlreadyUsed;

        /// <summary>
        /// Explains why the skill picker is disabled or the chosen skill is rejected; null when
        /// there is nothing to explain.
        /// </summary>
        private string _toolTipMessage;

        private string skillAlreadyUsedErrorMesaage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SkillAlreadyUsedErrorMesaage");

        private string unableToSelectSkillErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:UnableToSelectSkillErrorMessage");

        private string skillTypesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SkillTypesRequiredNotificationMessage");

        private string skillsRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SkillsRequiredNotificationMessage");

        #endregion Private propeties

        #region Public properties

        /// <summary>
        /// Starts with empty collections so bindings see lists before InitModel runs; the selection
        /// setters may later replace them with null.
        /// </summary>
        public EmployeeSkillFormViewModel()
        {
            this.SkillType = new ObservableCollection<SkillType>();
            this.Skill = new ObservableCollection<Skill>();
            this.Levels = new ObservableCollection<string>();
        }

        public ObservableCollection<SkillType> SkillType
        {
            get { return _skillType; }
            set
            {
                if (Equals(_skillType, value))
                    return;

                _skillType = value;
                OnPropertyChanged(() => SkillType);
            }
        }

        public ObservableCollection<Skill> Skill
        {
            get { return _skill; }
            set
            {
                if (Equals(_skill, value))
                    return;

                _skill = value;
                OnPropertyChanged(() => Skill);
            }
        }

        public ObservableCollection<string> Levels
        {
            get { return _levels; }
            set
            {
                if (Equals(_levels, value))
                    return;

                _levels = value;
                OnPropertyChanged(() => Levels);
            }
        }

        /// <summary>
        /// Error, ErrorLevel and ErrorSkill are computed from the selections, so the setters and
        /// InitModel raise their change notifications by hand.
        /// </summary>
        public bool Error
        {
            get { return SelectedSkillType == null; }
        }

        public bool ErrorLevel
        {
            get { return string.IsNullOrWhiteSpace(SelectedLevel); }
        }

        public bool ErrorSkill
        {
            get { return SelectedSkill == null; }
        }

        public Skill SelectedSkill
        {
            get { return _selectedSkill; }
            set
            {
                if (Equals(_selectedSkill, value))
                    return;

                SetProperty(ref _selectedSkill, value, () => SelectedSkill);

                // Levels are refilled from the chosen skill's comma-separated list; any change
                // clears the chosen level so a stale level cannot be saved.
                if (value != null)
                {
                    ParseSkillLevels();
                    SelectedLevel = null;
                }
                else
                {
                    Levels = null;
                    SelectedLevel = null;
                }

                // OnSelectSkill runs after the level reset and sets IsSelectLevelEnabled from
                // whether the skill is already used.
                OnSelectSkill(value);

                OnPropertyChanged(() => ErrorSkill);
                OnPropertyChanged("ErrorSkill");
            }
        }

        public string SelectedLevel
        {
            get { return _selectedLevel; }
            set
            {
                // Ordinal comparison, so levels differing only in case count as different.
                if (string.Equals(_selectedLevel, value, StringComparison.Ordinal))
                    return;

                SetProperty(ref _selectedLevel, value, () => SelectedLevel);

                OnPropertyChanged(() => ErrorLevel);
                OnPropertyChanged("ErrorLevel");
            }
        }

        public SkillType SelectedSkillType
        {
            get { return _selectedSkillType; }
            set
            {
                // There is no early return for an unchanged value: assigning the same type again
                // still re-queries the skills and clears the chosen skill and level; only a
                // different type empties Levels first.
                if (value != _selectedSkillType)
                {
                    Levels = new ObservableCollection<string>();
                }

                SetProperty(ref _selectedSkillType, value, () => SelectedSkillType);

                // A type fills the skill list; no type leaves both Skill and Levels null.
                if (value != null)
                {
                    OnSelectSkillType(value.Id);
                }
                else
                {
                    Levels = null;
                    Skill = null;
                }

                OnPropertyChanged(() => Error);
                // Clearing the skill also clears the level through the SelectedSkill setter; both
                // run whether or not the type changed, so a caller must set the skill and level
                // after the type.
                SelectedSkill = null;
                SelectedLevel = null;
                OnPropertyChanged("Error");
            }
        }

        public bool IsSelectSkillEnabled
        {
            get { return _isSelectSkillEnabled; }
            set
            {
                if (_isSelectSkillEnabled == value)
                    return;

                _isSelectSkillEnabled = value;
                OnPropertyChanged("IsSelectSkillEnabled");
            }
        }

        public bool IsSelectLevelEnabled
        {
            get { return _isSelectLevelEnabled; }
            set
            {
                if (_isSelectLevelEnabled == value)
                    return;

                _isSelectLevelEnabled = value;
                OnPropertyChanged("IsSelectLevelEnabled");
            }
        }

        public bool IsSkillAlreadyUsed
        {
            get { return _isSkillAlreadyUsed; }
            set
            {
                if (_isSkillAlreadyUsed == value)
                    return;

                _isSkillAlreadyUsed = value;
                OnPropertyChanged("IsSkillAlreadyUsed");
            }
        }

        public string ToolTipMessage
        {
            get { return _toolTipMessage; }
            set
            {
                if (string.Equals(_toolTipMessage, value, StringComparison.Ordinal))
                    return;

                _toolTipMessage = value;
                OnPropertyChanged("ToolTipMessage");
            }
        }

        #endregion Public properties

        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;

            // Parameters[0] is the employee id and Parameters[1] the skill id; the skill id only
            // matters when an existing link is opened.
            int skillId = (int)Parameters[1];
            int employeeId = (int)Parameters[0];

            if (DataAction == DataAction.Add)
            {
                EditObject = new SkillLink
                {
                    EmployeeId = employeeId
                };
            }
            else
            {
                // An existing link is taken from the context's local cache, not queried, so it
                // must already be loaded there.
                EditObject = DbContext.SkillLink.Local.SingleOrDefault(x => x.SkillId == skillId && x.EmployeeId == employeeId);

                // The order matters: the type setter clears skill and level, and the skill setter
                // clears the level, so each is set after the one above it; the enable flags come
                // last because OnSelectSkillType turns the level picker off.
                SelectedSkillType = EditObject.Skill.Type;
                SelectedSkill = EditObject.Skill;
                SelectedLevel = EditObject.Level;
                IsSelectLevelEnabled = true;
                IsSelectSkillEnabled = true;
            }

            // Loaded from the database on each InitModel; CheckForMandatoryData tests this
            // collection, so it reports no types until InitModel has run.
            SkillType = new ObservableCollection<SkillType>(DbContext.SkillType.ToList());

            OnPropertyChanged(() => Error);
            OnPropertyChanged(() => ErrorLevel);
            OnPropertyChanged(() => ErrorSkill);
        }

        private void ParseSkillLevels()
        {
            if (SelectedSkill == null || string.IsNullOrWhiteSpace(SelectedSkill.Levels))
            {
                Levels = new ObservableCollection<string>();
                return;
            }

            // Splits on commas and drops empty pieces without trimming: "A,,B" gives A and B,
            // while "A, B" gives A and " B".
            string[] skillLevels = SelectedSkill.Levels.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            Levels = new ObservableCollection<string>(skillLevels);
            OnPropertyChanged(() => Levels);
        }

        private void OnSelectSkillType(int selectedSkillTypeId)
        {
            // When editing or deleting and the chosen type is the linked skill's own type, every
            // skill of that type is listed, including the current one; other skills the employee
            // already has are then flagged in OnSelectSkill.
            if (DataAction == DataAction.Update || DataAction == DataAction.Delete)
            {
                if (selectedSkillTypeId == EditObject.Skill.TypeId)
                {
                    var skillByType = DbContext.Skill.Where(x => x.TypeId == selectedSkillTypeId).ToList();

                    Skill = new ObservableCollection<Skill>(skillByType);
                }
                else
                {
                    // For any other type, skills the employee already has, as seen in the local
                    // SkillLink cache, are left out of the database query.
                    var alreadyUsedSkillsByType =
                    DbContext.SkillLink.Local.Where(x => x.EmployeeId == EditObject.EmployeeId && x.Skill.TypeId == selectedSkillTypeId).Select(x => x.SkillId).ToList();

                    var skillByType =
                        DbContext.Skill.Where(x => !alreadyUsedSkillsByType.Contains(x.Id) && x.TypeId == selectedSkillTypeId).ToList();

                    Skill = new ObservableCollection<Skill>(skillByType);
                }
            }
            else
            {
                // Adding a link likewise leaves out skills the employee already has.
                var alreadyUsedSkillsByType = DbContext.SkillLink.Local.Where(x => x.EmployeeId == EditObject.EmployeeId && x.Skill.TypeId == selectedSkillTypeId).Select(x => x.SkillId).ToList();

                var skillByType = DbContext.Skill.Where(x => !alreadyUsedSkillsByType.Contains(x.Id) && x.TypeId == selectedSkillTypeId).ToList();

                Skill = new ObservableCollection<Skill>(skillByType);
            }

            // An empty list disables the skill picker and explains why through the tooltip.
            if (Skill.Any())
            {
                IsSelectSkillEnabled = true;
                ToolTipMessage = null;
            }
            else
            {
                IsSelectSkillEnabled = false;
                ToolTipMessage = unableToSelectSkillErrorMessage;
                OnPropertyChanged(() => ErrorSkill);
                OnPropertyChanged(() => ErrorLevel);
            }

            // No skill is chosen right after a type change, so the level picker is turned off
            // here.
            IsSelectLevelEnabled = false;
        }

        private void OnSelectSkill(Skill selectedSkill)
        {
            if (selectedSkill != null)
            {
                // Choosing the skill the edited link already points to never counts as a
                // duplicate; the skill list is then reloaded with every skill of the selected
                // type.
                if (selectedSkill == EditObject.Skill)
                {
                    IsSkillAlreadyUsed = false;
                    var skillByType = DbContext.Skill.Where(x => x.TypeId == SelectedSkillType.Id).ToList();

                    Skill = new ObservableCollection<Skill>(skillByType);
                }
                else
                {
                    // Otherwise the skill counts as used when any link of this employee in the
                    // local cache has its id; in Add mode the new link is not attached to the
                    // context, and so not in that cache, until SaveChanges adds it.
                    var alreadyUsedSkills = DbContext.SkillLink.Local.Where(x => x.EmployeeId == EditObject.EmployeeId).Select(x => x.SkillId).ToList();

                    IsSkillAlreadyUsed = alreadyUsedSkills.Contains(selectedSkill.Id);
                }

                ToolTipMessage = IsSkillAlreadyUsed ? skillAlreadyUsedErrorMesaage : null;
            }
            else
            {
                IsSkillAlreadyUsed = false;
            }

            // Level picking is allowed only for a skill that is not already used.
            IsSelectLevelEnabled = !IsSkillAlreadyUsed;
        }

        public override void CheckForMandatoryData()
        {
            if (!SkillType.Any())
            {
                NotificationMessages.Add(skillTypesRequiredNotificationMessage);
            }

            // Skill types are checked in the collection InitModel loaded, skills directly in the
            // database.
            if (!DbContext.Skill.Any())
            {
                NotificationMessages.Add(skillsRequiredNotificationMessage);
            }
        }

        public override void SaveChanges()
        {
            DialogResult = true;
            // Selections are copied onto the link here; a missing skill is written as id 0.
            EditObject.Level = SelectedLevel;
            EditObject.SkillId = SelectedSkill == null ? 0 : SelectedSkill.Id;

            // Add attaches and Delete removes the link; an update needs no call, since EditObject
            // came from the context's cache and its changed values are tracked there.
            switch (DataAction)
            {
                case DataAction.Add:
                    DbContext.SkillLink.Add(EditObject);
                    break;

                case DataAction.Delete:
                    DbContext.SkillLink.Remove(EditObject);
                    break;
            }

            // The skill id is handed back to the caller of the dialog.
            ReturnValue = EditObject.SkillId;
        }

        protected override bool IsModelValid()
        {
            // Valid only with a type, a skill and a non-blank level chosen, and a skill not
            // already linked to the employee.
            return !string.IsNullOrWhiteSpace(SelectedLevel) && SelectedSkill != null && SelectedSkillType != null && !IsSkillAlreadyUsed;
        }
    }
}
