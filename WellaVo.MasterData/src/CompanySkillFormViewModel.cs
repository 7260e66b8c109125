namespace WellaVo.MasterData
{
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using Microsoft.Practices.Prism.Mvvm;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Windows.Data;
    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// Skill form ViewModel
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CompanySkillFormViewModel : FormViewModelBase<SkillLink>
    {
        /// <summary>
        /// Used as a message displayed, when a skill already exists for a company.
        /// </summary>
        private string skillAlreadyUsedErrorMesaage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SkillAlreadyUsedErrorMesaage", (IValueConverter)null, null);

        /// <summary>
        /// Used as a message displayed, when no skill of the selected skill type is available for selection.
        /// </summary>
        private string unableToSelectSkillErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:UnableToSelectSkillErrorMessage", (IValueConverter)null, null);

        /// <summary>
        /// Used as a message displayed, when saving company,
        /// when there are no skill types as records.
        /// </summary>
        private string skillTypesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SkillTypesRequiredNotificationMessage", (IValueConverter)null, null);

        /// <summary>
        /// Used as a message displayed, when saving company,
        /// when <see cref="DbContext"/> has no skill as records.
        /// </summary>
        private string skillsRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SkillsRequiredNotificationMessage", (IValueConverter)null, null);

        /// <summary>
        /// <see cref="Skill"/> Referenced by the edited instance.
        /// </summary>
        private Skill selectedSkill;

        /// <summary>
        /// <see cref="SkillType"/> Referenced by the edited instance.
        /// </summary>
        private SkillType selectedSkillType;

        /// <summary>
        /// Level required for the selected <see cref="Skill"/>.
        /// </summary>
        private string selectedLevel;

        /// <summary>
        /// Skill types from which user may select required for the selected <see cref="Skill"/>.
        /// </summary>
        private ObservableCollection<SkillType> skillType;

        /// <summary>
        /// Skills from which user may select, filtered by <see cref="SkillType"/> selection.
        /// </summary>
        private ObservableCollection<Skill> skill;

        /// <summary>
        /// Available levels for the assigned skill.
        /// </summary>
        private ObservableCollection<string> levels;

        /// <summary>
        /// Message displayed when selected skill is already used for the wanted company.
        /// </summary>
        private string toolTipMessage;

        /// <summary>
        /// Flag tied with <see cref="IsSkillAlreadyUsed"/> property.
        /// </summary>
        private bool isSkillAlreadyUsed;

        /// <summary>
        /// Flag tied with the selection level ComboBox enabled/disabled state.
        /// </summary>
        private bool isSelectLevelEnabled;

        /// <summary>
        /// Flag tied with the selection skill ComboBox enabled/disabled state.
        /// </summary>
        private bool isSelectSkillEnabled;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompanySkillFormViewModel"/> class.
        /// </summary>
        public CompanySkillFormViewModel()
        {
            // Empty collections give the bindings something to show before InitModel loads data.
            // Later setters may replace them with null.
            this.SkillType = new ObservableCollection<SkillType>();
            this.Skill = new ObservableCollection<Skill>();
            this.Levels = new ObservableCollection<string>();
        }

        /// <summary>
        /// Gets or sets overall available skill types.
        /// </summary>
        public ObservableCollection<SkillType> SkillType
        {
            get
            {
                return this.skillType;
            }

            set
            {
                if (Equals(this.skillType, value))
                {
                    return;
                }

                this.skillType = value;
                this.OnPropertyChanged("SkillType");
            }
        }

        /// <summary>
        /// Gets or sets overall filtered skills by <see cref="SkillType"/>.
        /// </summary>
        public ObservableCollection<Skill> Skill
        {
            get
            {
                return this.skill;
            }

            set
            {
                if (Equals(this.skill, value))
                {
                    return;
                }

                this.skill = value;
                this.OnPropertyChanged("Skill");
            }
        }

        /// <summary>
        /// Gets or sets overall available skill levels.
        /// </summary>
        public ObservableCollection<string> Levels
        {
            get
            {
                return this.levels;
            }

            set
            {
                if (Equals(this.levels, value))
                {
                    return;
                }

                this.levels = value;
                this.OnPropertyChanged("Levels");
            }
        }

        /// <summary>
        /// Gets or sets tool tip message displayed when <see cref="Skill"/> is already used.
        /// </summary>
        public string ToolTipMessage
        {
            get
            {
                return this.toolTipMessage;
            }

            set
            {
                if (string.Equals(this.toolTipMessage, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.toolTipMessage = value;
                this.OnPropertyChanged("ToolTipMessage");
            }
        }

        /// <summary>
        /// Gets a value indicating whether selected <see cref="SkillType"/> is null.
        /// </summary>
        public bool Error
        {
            get
            {
                return this.SelectedSkillType == null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether selected skill level is null or empty.
        /// </summary>
        public bool ErrorLevel
        {
            get
            {
                return string.IsNullOrWhiteSpace(this.SelectedLevel);
            }
        }

        /// <summary>
        /// Gets a value indicating whether selected skill is null.
        /// </summary>
        public bool ErrorSkill
        {
            get
            {
                return this.SelectedSkill == null;
            }
        }

        /// <summary>
        /// Gets or sets the selected skill.
        /// </summary>
        public Skill SelectedSkill
        {
            get
            {
                return this.selectedSkill;
            }

            set
            {
                if (Equals(this.selectedSkill, value))
                {
                    return;
                }

                // SetProperty runs before the levels and the usage check, so that code already
                // sees the new skill.
                this.SetProperty(ref this.selectedSkill, value, "SelectedSkill");

                if (value != null)
                {
                    // A skill whose Levels text is null or blank gets an empty Levels
                    // collection; any new skill starts with no selected level.
                    this.ParseSkillLevels();
                    this.SelectedLevel = null;
                }
                else
                {
                    this.Levels = null;
                    this.SelectedLevel = null;
                }

                // Sets IsSkillAlreadyUsed, ToolTipMessage and IsSelectLevelEnabled for the new
                // skill. A null skill clears the flag and enables level selection.
                this.OnSelectSkill(value);

                this.OnPropertyChanged(() => this.ErrorSkill);
                this.OnPropertyChanged("ErrorSkill");
            }
        }

        /// <summary>
        /// Gets or sets the selected level.
        /// </summary>
        public string SelectedLevel
        {
            get
            {
                return this.selectedLevel;
            }

            set
            {
                if (string.Equals(this.selectedLevel, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.SetProperty(ref this.selectedLevel, value, "SelectedLevel");
                this.OnPropertyChanged(() => this.ErrorLevel);
                this.OnPropertyChanged("ErrorLevel");
            }
        }

        /// <summary>
        /// Gets or sets the selected skill type.
        /// </summary>
        public SkillType SelectedSkillType
        {
            get
            {
                return this.selectedSkillType;
            }

            set
            {
                // Levels is replaced by reference when the type changes. It is then refilled only
                // after a skill is chosen.
                if (value != this.selectedSkillType)
                {
                    this.Levels = new ObservableCollection<string>();
                }

                // This setter has no equality guard. Setting the same type again still reloads the
                // skill list and clears the skill and level selections below.
                this.SetProperty(ref this.selectedSkillType, value, "SelectedSkillType");

                if (value != null)
                {
                    // Fills Skill before SelectedSkill is cleared. OnSelectSkill therefore never
                    // runs against a list from the previous type.
                    this.OnSelectSkillType(value.Id);
                }
                else
                {
                    this.Levels = null;
                    this.Skill = null;
                }

                this.OnPropertyChanged(() => this.Error);
                // A new type always drops the skill and level. Callers that restore a full
                // selection must set the type first, then the skill, then the level.
                this.SelectedSkill = null;
                this.SelectedLevel = null;
                this.OnPropertyChanged("Error");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the selected skill is already used by the wanted company.
        /// </summary>
        public bool IsSkillAlreadyUsed
        {
            get
            {
                return this.isSkillAlreadyUsed;
            }

            set
            {
                if (isSkillAlreadyUsed == value)
                {
                    return;
                }

                this.isSkillAlreadyUsed = value;
                this.OnPropertyChanged("IsSkillAlreadyUsed");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to enable or disable selection level ComboBox.
        /// </summary>
        public bool IsSelectLevelEnabled
        {
            get
            {
                return this.isSelectLevelEnabled;
            }

            set
            {
                if (isSelectLevelEnabled == value)
                {
                    return;
                }

                this.isSelectLevelEnabled = value;
                this.OnPropertyChanged("IsSelectLevelEnabled");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to enable or disable selection skill ComboBox.
        /// </summary>
        public bool IsSelectSkillEnabled
        {
            get
            {
                return this.isSelectSkillEnabled;
            }

            set
            {
                if (isSelectSkillEnabled == value)
                {
                    return;
                }

                this.isSelectSkillEnabled = value;
                this.OnPropertyChanged("IsSelectSkillEnabled");
            }
        }

        /// <summary>
        /// Initializes the model.
        /// </summary>
        public override void InitModel()
        {
            this.IsDetail = true;
            this.DialogResult = false;

            if (this.DataAction != DataAction.New)
            {
                // The order matters. Setting the type clears the skill and the level, and setting
                // the skill replaces Levels. Any other order would lose the stored values.
                this.SelectedSkillType = this.EditObject.Skill.Type;
                this.SelectedSkill = this.EditObject.Skill;
                this.SelectedLevel = this.EditObject.Level;
                // Both combo boxes stay usable for an existing link. The setters above may have
                // turned level selection off.
                this.IsSelectLevelEnabled = true;
                this.IsSelectSkillEnabled = true;
            }

            // The type list loads after the selections. The selected type comes from the edited
            // link, not from this list.
            this.SkillType = new ObservableCollection<SkillType>(this.DbContext.SkillType.ToList());

            this.OnPropertyChanged(() => this.Error);
            this.OnPropertyChanged(() => this.ErrorLevel);
            this.OnPropertyChanged(() => this.ErrorSkill);
        }

        /// <summary>
        /// Required data integrity check.
        /// </summary>
        public override void CheckForMandatoryData()
        {
            // Uses the list loaded by InitModel, so this must run after InitModel. The skill check
            // below queries the database instead.
            if (!this.SkillType.Any())
            {
                this.NotificationMessages.Add(this.skillTypesRequiredNotificationMessage);
            }

            if (!this.DbContext.Skill.Any())
            {
                this.NotificationMessages.Add(this.skillsRequiredNotificationMessage);
            }
        }

        /// <summary>
        /// Saves the current model.
        /// </summary>
        public override void SaveChanges()
        {
            this.DialogResult = true;
            this.EditObject.Level = this.SelectedLevel;
            // With no skill selected, SkillId is stored as 0.
            this.EditObject.SkillId = this.SelectedSkill == null ? 0 : this.SelectedSkill.Id;

            // Callers get back the chosen skill id, or 0 when none is selected.
            this.ReturnValue = this.EditObject.SkillId;

            // For Edit, the tracked EditObject has already been changed above, so nothing is added
            // or removed here.
            switch (this.DataAction)
            {
                case DataAction.New:
                    this.DbContext.SkillLink.Add(this.EditObject);
                    break;
                case DataAction.Delete:
                    this.DbContext.SkillLink.Remove(this.EditObject);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Checks if this model is valid.
        /// </summary>
        /// <returns>True when a skill type, a skill and a level are selected and the skill is not already used.</returns>
        protected override bool IsModelValid()
        {
            // All three selections are required, and the skill must not already be linked to the
            // company.
            return !string.IsNullOrWhiteSpace(this.SelectedLevel) &&
                this.SelectedSkill != null &&
                this.SelectedSkillType != null &&
                !this.IsSkillAlreadyUsed;
        }

        /// <summary>
        /// Parse the selected skill levels.
        /// </summary>
        private void ParseSkillLevels()
        {
            if (this.SelectedSkill == null || string.IsNullOrWhiteSpace(this.SelectedSkill.Levels))
            {
                this.Levels = new ObservableCollection<string>();
                return;
            }

            // Only commas separate levels. Empty pieces are dropped, but spaces are kept. For
            // example, "Basic,, Advanced" gives "Basic" and " Advanced".
            var skillLevels = this.SelectedSkill.Levels.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            this.Levels = new ObservableCollection<string>(skillLevels);
            this.OnPropertyChanged(() => this.Levels);
        }

        /// <summary>
        /// Called when <see cref="SelectedSkill"/> property changes.
        /// </summary>
        /// <param name="selectedSkill">Selected skill.</param>
        private void OnSelectSkill(Skill selectedSkill)
        {
            if (selectedSkill != null)
            {
                // Reference comparison. In Edit or Delete, the link's own skill is never flagged
                // as already used.
                if (selectedSkill == this.EditObject.Skill)
                {
                    this.IsSkillAlreadyUsed = false;

                    // Reloads every skill of the type, including ones used elsewhere, so the
                    // current skill stays in the list.
                    var skills = this.DbContext.Skill.Where(x => x.TypeId == this.SelectedSkillType.Id).ToList();
                    this.Skill = new ObservableCollection<Skill>(skills);
                }
                else
                {
                    // Reads only SkillLink entities already tracked by the context, including ones
                    // added but not saved. Links that were never loaded are not checked.
                    var alreadyUsedSkills = this.DbContext.SkillLink.Local
                        .Where(x => x.CompanyId == this.EditObject.CompanyId)
                        .Select(x => x.SkillId).ToList();

                    this.IsSkillAlreadyUsed = alreadyUsedSkills.Contains(selectedSkill.Id);
                }

                // Clears any earlier "no skill available" tooltip once a usable skill is chosen.
                this.ToolTipMessage = this.IsSkillAlreadyUsed ? this.skillAlreadyUsedErrorMesaage : null;
            }
            else
            {
                this.IsSkillAlreadyUsed = false;
            }

            // A level can be picked only for a skill not yet linked to the company.
            this.IsSelectLevelEnabled = !this.IsSkillAlreadyUsed;
        }

        /// <summary>
        /// Called when <see cref="SelectedSkillType"/> property changes.
        /// </summary>
        /// <param name="selectedSkillTypeId">Selected skill type identifier.</param>
        private void OnSelectSkillType(int selectedSkillTypeId)
        {
            // Editing or deleting an existing link, with its original type selected, lists all
            // skills of that type so the linked skill stays selectable. Any other type leaves out
            // skills the company already has.
            if (this.DataAction == DataAction.Edit || this.DataAction == DataAction.Delete)
            {
                if (selectedSkillTypeId == this.EditObject.Skill.TypeId)
                {
                    var skills = this.DbContext.Skill.Where(x => x.TypeId == selectedSkillTypeId).ToList();
                    this.Skill = new ObservableCollection<Skill>(skills);
                }
                else
                {
                    // Skill is a navigation property. Each tracked link needs its Skill loaded to
                    // read TypeId here.
                    var alreadyUsedSkillsByType = this.DbContext.SkillLink.Local
                        .Where(x => x.CompanyId == this.EditObject.CompanyId && x.Skill.TypeId == selectedSkillTypeId)
                        .Select(x => x.SkillId).ToList();

                    // The id list is passed into the database query, which returns only unused
                    // skills of this type.
                    var skills = this.DbContext.Skill.Where(
                        x => !alreadyUsedSkillsByType.Contains(x.Id) && x.TypeId == selectedSkillTypeId).ToList();

                    this.Skill = new ObservableCollection<Skill>(skills);
                }
            }
            else
            {
                // New links exclude every skill of this type that the company already has in the
                // tracked links.
                var alreadyUsedSkillsByType = this.DbContext.SkillLink.Local
                    .Where(x => x.CompanyId == this.EditObject.CompanyId && x.Skill.TypeId == selectedSkillTypeId)
                    .Select(x => x.SkillId).ToList();

                var skills = this.DbContext.Skill.Where(
                        x => !alreadyUsedSkillsByType.Contains(x.Id) && x.TypeId == selectedSkillTypeId).ToList();

                this.Skill = new ObservableCollection<Skill>(skills);
            }

            // When every skill of the type is already used, or the type has none, the skill combo
            // box is disabled and the tooltip explains why.
            if (this.Skill.Any())
            {
                this.IsSelectSkillEnabled = true;
                this.ToolTipMessage = null;
            }
            else
            {
                this.IsSelectSkillEnabled = false;
                this.ToolTipMessage = this.unableToSelectSkillErrorMessage;

                // Refreshes the error markers, because no skill or level can be chosen from an
                // empty list.
                this.OnPropertyChanged(() => this.ErrorSkill);
                this.OnPropertyChanged(() => this.ErrorLevel);
            }

            // After any type change, level selection stays off until a skill is chosen.
            this.IsSelectLevelEnabled = false;
        }
    }
}
