/*
 * A form view model for inserting, editing or deleting one skill link of a company contact. The
 * user picks a skill type, then a skill of that type, then a level split from the skill's
 * comma-separated level text. Choosing a type reloads the skill list from DbContext, and choosing
 * a skill fills Levels and checks whether the contact already links that skill. InitModel must run
 * before the selection setters, because they dereference CompanyContact and EditObject, which it
 * sets. SaveChanges copies the selections onto EditObject and adds it to, or removes it from, the
 * contact's SkillLinks.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Mvvm;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.MasterData
{
    /// <summary>
    /// NonShared makes MEF create a new instance for each import, so each form gets its own
    /// selection state.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
	[Export]
    public class ContactSkillFormViewModel : FormViewModelBase<SkillLink>
    {
        private ObservableCollection<SkillType> skillTypes;
        private ObservableCollection<Skill> skills;
        private ObservableCollection<string> levels;
        private Skill selectedSkill;
        private SkillType selectedSkillType;
        private string selectedLevel;
        /// <summary>
        /// These messages are resolved once, when the instance is built, so a later culture change
        /// does not alter them in an open form.
        /// </summary>
        private readonly string skillAlreadyUsedErrorMesaage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SkillAlreadyUsedErrorMesaage");
        private readonly string unableToSelectSkillErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:UnableToSelectSkillErrorMessage");
        private readonly string skillTypesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SkillTypesRequiredNotificationMessage");
        private readonly string skillsRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SkillsRequiredNotificationMessage");
        
        private string toolTipMessage;
        private CompanyContact companyContact;
        private bool isSkillAlreadyUsed;
        private bool isSelectLevelEnabled;
        private bool isSelectSkillEnabled;
        
        /// <summary>
        /// Starts with empty collections so bindings have lists before InitModel runs, although the
        /// selection setters may later set Levels and Skill to null.
        /// </summary>
        public ContactSkillFormViewModel()
        {
            SkillType = new ObservableCollection<SkillType>();
            Skill = new ObservableCollection<Skill>();
            Levels = new ObservableCollection<string>();
        }

        public ObservableCollection<SkillType> SkillType
        {
            get
            {
                return skillTypes;
            }

            set
            {
                if (Equals(skillTypes, value))
                {
                    return;
                }

                skillTypes = value;
                OnPropertyChanged(() => SkillType);
            }
        }

        public ObservableCollection<Skill> Skill
        {
            get
            {
                return skills;
            }

            set
            {
                if (Equals(skills, value))
                {
                    return;
                }

                skills = value;
                OnPropertyChanged(() => Skill);
            }
        }

        public ObservableCollection<string> Levels
        {
            get
            {
                return levels;
            }

            set
            {
                if (Equals(levels, value))
                {
                    return;
                }

                levels = value;
                OnPropertyChanged(() => Levels);
            }
        }

        public string ToolTipMessage
        {
            get
            {
                return toolTipMessage;
            }

            set
            {
                if (string.Equals(toolTipMessage, value, StringComparison.Ordinal))
                {
                    return;
                }

                toolTipMessage = value;
                OnPropertyChanged(() => ToolTipMessage);
            }
        }

        /// <summary>
        /// Computed from the selection, so the setters that change it must raise its notification
        /// themselves.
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

        /// <summary>
        /// Setter order: store the skill, rebuild or null Levels, clear the level, then run the
        /// duplicate check. Reassigning the same skill returns early and skips all of this.
        /// </summary>
        public Skill SelectedSkill
        {
            get
            {
                return selectedSkill;
            }
            set
            {
                if (Equals(selectedSkill, value))
                {
                    return;
                }
                SetProperty(ref selectedSkill, value, () => SelectedSkill);
                if (value != null)
                {
                    ParseSkillLevels();
                    // Cleared because the old level may not be one of the new skill's levels.
                    SelectedLevel = null;
                }
                else
                {
                    Levels = null;
                    SelectedLevel = null;
                }
                OnSelectSkill(value);
                OnPropertyChanged(() => ErrorSkill);
                OnPropertyChanged(() => this.ErrorSkill);
            }
        }

		public CompanyContact CompanyContact
		{
            get
            {
                return companyContact;
            }

            set
            {
                if (Equals(companyContact, value))
                {
                    return;
                }

                companyContact = value;
                OnPropertyChanged(() => CompanyContact);
            }
		}

        public string SelectedLevel
        {
            get
            {
                return selectedLevel;
            }
            set
            {
                if (string.Equals(selectedLevel, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref selectedLevel, value, () => SelectedLevel);
                OnPropertyChanged(() => ErrorLevel);
                OnPropertyChanged(() => this.ErrorLevel);
            }
        }

        /// <summary>
        /// Has no equality guard, so reassigning the same type still reloads the skill list and
        /// clears the skill and level.
        /// </summary>
        public SkillType SelectedSkillType
        {
            get
            {
                return selectedSkillType;
            }
            set
            {
                // Reference comparison. Levels is emptied only when the type actually changes.
                if (value != selectedSkillType)
                {
                    Levels = new ObservableCollection<string>();
                }
                SetProperty(ref selectedSkillType, value, () => SelectedSkillType);
                if (value != null)
                {
                    OnSelectSkillType(value.Id);
                }
                else
                {
                    // With no type there is nothing to choose from, so both dependent lists become
                    // null and OnSelectSkillType is not called.
                    Levels = null;
                    Skill = null;
                }

                OnPropertyChanged(() => Error);
                // If a skill was selected before, clearing it runs OnSelectSkill(null), which sets
                // IsSelectLevelEnabled back to true after OnSelectSkillType set it false. If no
                // skill was selected, the early return leaves it false.
                SelectedSkill = null;
                SelectedLevel = null;
                OnPropertyChanged(() => this.Error);
            }
        }

        public bool IsSkillAlreadyUsed
        {
            get
            {
                return isSkillAlreadyUsed;
            }

            set
            {
                if (isSkillAlreadyUsed == value)
                {
                    return;
                }

                isSkillAlreadyUsed = value;
                OnPropertyChanged(() => IsSkillAlreadyUsed);
            }
        }

        public bool IsSelectLevelEnabled
        {
            get
            {
                return isSelectLevelEnabled;
            }

            set
            {
                if (isSelectLevelEnabled == value)
                {
                    return;
                }

                isSelectLevelEnabled = value;
                OnPropertyChanged(() => IsSelectLevelEnabled);
            }
        }

        public bool IsSelectSkillEnabled
        {
            get
            {
                return isSelectSkillEnabled;
            }

            set
            {
                if (isSelectSkillEnabled == value)
                {
                    return;
                }

                isSelectSkillEnabled = value;
                OnPropertyChanged(() => IsSelectSkillEnabled);
            }
        }

        /// <summary>
        /// Parameters[2] must be the CompanyContact. For inserts, Parameters[0] must be the contact
        /// id as an int. For other actions, EditObject must already hold a link whose Skill is set.
        /// </summary>
        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;
            CompanyContact = (CompanyContact)Parameters[2];
            if (CompanyContact.SkillLinks == null)
            {
                CompanyContact.SkillLinks = new ObservableCollection<SkillLink>();
            }

            if (DataAction == DataAction.INSERT)
            {
                var contactId = (int)Parameters[0];
            

                EditObject = new SkillLink {ContactId = contactId, Contact = CompanyContact };
            }
            else
            {
                // Type is set before skill and skill before level, because each setter clears the
                // selections that come after it. Assigning in another order would lose the skill
                // or the level.
                SelectedSkillType = EditObject.Skill.Type;
                SelectedSkill = EditObject.Skill;
                SelectedLevel = EditObject.Level;
                // Forced on after the setters, because the type handler turns level selection off.
                IsSelectLevelEnabled = true;
                IsSelectSkillEnabled = true;
            }

            // Loaded after the edit branch; the whole SkillType table is read into the list.
            SkillType =
                 new ObservableCollection<SkillType>(DbContext.SkillType.ToList());

            // Raised so the view shows the initial error state, including on insert, where no
            // selection setter has run.
            OnPropertyChanged(() => Error);
            OnPropertyChanged(() => ErrorLevel);
            OnPropertyChanged(() => ErrorSkill);
        }

        /// <summary>
        /// SkillType is the list that InitModel loaded, while skills are checked in the database
        /// across all types.
        /// </summary>
        public override void CheckForMandatoryData()
        {
            if (!SkillType.Any())
            {
                NotificationMessages.Add(skillTypesRequiredNotificationMessage);
            }

            if (!DbContext.Skill.Any())
            {
                NotificationMessages.Add(skillsRequiredNotificationMessage);
            }

        }

        /// <summary>
        /// A missing skill is stored as SkillId 0. UPDATE has no case in the switch, so it only
        /// changes the fields copied onto EditObject here.
        /// </summary>
        public override void SaveChanges()
        {
                DialogResult = true;
                EditObject.Level = SelectedLevel;
                EditObject.SkillId = SelectedSkill == null ? 0 : SelectedSkill.Id;
                EditObject.Skill = SelectedSkill;

                if (this.CompanyContact.SkillLinks == null)
                {
                    this.CompanyContact.SkillLinks = new ObservableCollection<SkillLink>();
                }

                switch (DataAction)
                {
                    case DataAction.INSERT:
                        this.CompanyContact.SkillLinks.Add(EditObject);
                        
                        break;

                    case DataAction.DELETE:
                        this.CompanyContact.SkillLinks.Remove(EditObject);
                        break;
                }
        }

        /// <summary>
        /// Valid only with a level, a skill and a type chosen and the skill not already linked to
        /// the contact.
        /// </summary>
        protected override bool IsModelValid()
        {
            return !string.IsNullOrWhiteSpace(SelectedLevel) && SelectedSkill != null
                 && SelectedSkillType != null && !IsSkillAlreadyUsed;
        }

        /// <summary>
        /// Example: "Basic,Advanced,,Expert" yields Basic, Advanced and Expert. Entries are not
        /// trimmed, so "Basic, Advanced" yields " Advanced" with a leading space.
        /// </summary>
        private void ParseSkillLevels()
        {
            // A skill with no level text empties Levels and adds no choices.
            if (SelectedSkill == null || string.IsNullOrWhiteSpace(SelectedSkill.Levels))
            {
                Levels = new ObservableCollection<string>();
                return;
            }

            var levels = SelectedSkill.Levels.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries);
            Levels = new ObservableCollection<string>(levels);
            OnPropertyChanged(() => Levels);
        }

        /// <summary>
        /// Compares by reference with the skill already on EditObject. That is never the case on
        /// insert, because the new link has no Skill.
        /// </summary>
        private void OnSelectSkill(Skill selectedSkill)
        {
            if (selectedSkill != null)
            {
                if (selectedSkill == EditObject.Skill)
                {
                    IsSkillAlreadyUsed = false;
                    // Reselecting the link's own skill is not a duplicate. The list is refilled
                    // with every skill of the type, including skills the contact already uses.
                    // SelectedSkillType must be set here.
                    var result = DbContext.Skill.Where(x => x.TypeId == SelectedSkillType.Id).ToList();
                    Skill = new ObservableCollection<Skill>(result);
                }
                else
                {
                    // Reads SkillLink.Local, the links tracked in memory by the context, not the
                    // database, and collects the skill ids this contact uses.
                    var allReadyUsedSkills = DbContext.SkillLink.Local.Where(x => x.ContactId == EditObject.ContactId)
                        .Select(x => x.SkillId).ToList();
                    IsSkillAlreadyUsed = allReadyUsedSkills.Contains(selectedSkill.Id);
                }

                // The tooltip explains why level selection is disabled. It is cleared when the
                // skill is free.
                ToolTipMessage = IsSkillAlreadyUsed ? skillAlreadyUsedErrorMesaage : null;
            }
            else
            {
                IsSkillAlreadyUsed = false;
            }

            // A level may be picked only for a skill the contact does not already have. Clearing
            // the skill also enables it.
            IsSelectLevelEnabled = !IsSkillAlreadyUsed;
        }

        /// <summary>
        /// Every branch reads x.Skill.TypeId on each of the contact's links, so those Skill
        /// references must be loaded. Example: the contact has skills 3 and 5 in type 2, and type 2
        /// is chosen on insert. The list then holds the type-2 skills other than 3 and 5.
        /// </summary>
        private void OnSelectSkillType(int selectedSkillTypeId)
        {
            if (DataAction == DataAction.UPDATE || DataAction == DataAction.DELETE)
            {
                // When editing and the type is the original skill's type, no skill is excluded, so
                // the link's current skill stays in the list.
                if (selectedSkillTypeId == EditObject.Skill.TypeId)
                {
                    var result = DbContext.Skill.Where(x => x.TypeId == selectedSkillTypeId).ToList();
                    Skill = new ObservableCollection<Skill>(result);
                }
                else
                {
                    var alreadyUsedSkillsByType = CompanyContact.SkillLinks
                        .Where(x => x.ContactId == EditObject.ContactId && x.Skill.TypeId == selectedSkillTypeId)
                        .Select(x => x.SkillId).ToList();
                    var queryResult = DbContext.Skill.Where(x => !alreadyUsedSkillsByType.Contains(x.Id)
                        && x.TypeId == selectedSkillTypeId).ToList();
                    Skill = new ObservableCollection<Skill>(queryResult);
                }
            }
            else
            {
                var alreadyUsedSkillsByType = CompanyContact.SkillLinks
                    .Where(x => x.ContactId == EditObject.ContactId && x.Skill.TypeId == selectedSkillTypeId)
                    .Select(x => x.SkillId).ToList();
                var queryResult = DbContext.Skill.Where(x => !alreadyUsedSkillsByType.Contains(x.Id)
                    && x.TypeId == selectedSkillTypeId).ToList();
                Skill = new ObservableCollection<Skill>(queryResult);
            }

            // An empty list disables the skill picker and shows the explanatory tooltip. The error
            // flags are raised again so the view marks skill and level as missing.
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

            // After any type change, a level can be picked only once a skill is selected and
            // OnSelectSkill enables it.
            IsSelectLevelEnabled = false;
        }
    }
}
