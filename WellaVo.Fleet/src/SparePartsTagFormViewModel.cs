/*
 * View model of a dialog that links a Tag to a Vehicle as a TagLink by choosing a tag type, then a
 * tag of that type, then one of that tag's comma-separated levels. The selection setters cascade:
 * setting SelectedTagType reloads the Tag list through OnSelectTagType and clears the tag and
 * level, while setting SelectedTag rebuilds Levels and checks through OnSelectTag whether the tag
 * is already linked. Those checks drive the enable flags and ToolTipMessage, and the Error
 * properties report empty selections to the view. InitModel needs a Vehicle in Parameters[0] and
 * must run before the setters, because they read EditObject. SaveChanges copies the selections
 * into EditObject and adds it to or removes it from DbContext.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Fleet
{
    /// <summary>
    /// The NonShared policy makes MEF create a new instance for each import, so each dialog gets
    /// its own selection state.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SparePartsTagFormViewModel : FormViewModelBase<TagLink>
    {
        #region Public members defintions
        /// <summary>
        /// These messages are read once, when the instance is constructed.
        /// </summary>
        string tagAlreadyUsedErrorMesaage = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TagAlreadyUsedErrorMesaage");
        string unableToSelectTagErrorMessage = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:UnableToSelectTagErrorMessage");
        string tagTypesRequiredNotificationMessage = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TagTypesRequiredNotificationMessage");
        string tagsRequiredNotificationMessage = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TagsRequiredNotificationMessage");

        public SparePartsTagFormViewModel()
        {
            // Starting with empty collections gives the bindings something to show before
            // InitModel fills TagType.
            TagType = new System.Collections.ObjectModel.ObservableCollection<TagType>();
            Tag = new System.Collections.ObjectModel.ObservableCollection<Tag>();
            Levels = new System.Collections.ObjectModel.ObservableCollection<string>();
        }

        public System.Collections.ObjectModel.ObservableCollection<TagType> TagType
        {
            get
            {
                return tagType;
            }
            set
            {
                if (object.Equals(tagType, value))
                    return;
                tagType = value;
                OnPropertyChanged(nameof(TagType));
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<Tag> Tag
        {
            get
            {
                return tags;
            }

            set
            {
                if (object.Equals(tags, value))
                    return;

                tags = value;
                OnPropertyChanged(nameof(Tag));
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<string> Levels
        {
            get
            {
                return levels;
            }

            set
            {
                if (object.Equals(levels, value))
                    return;

                levels = value;
                OnPropertyChanged(nameof(Levels));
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
                    return;

                toolTipMessage = value;
                OnPropertyChanged(nameof(ToolTipMessage));
            }
        }

        public bool Error
        {
            get
            {
                // Computed rather than stored, so the SelectedTagType setter and InitModel have to
                // raise its change notification themselves.
                return SelectedTagType == null;
            }
        }

        public bool ErrorLevel
        {
            get
            {
                return string.IsNullOrWhiteSpace(SelectedLevel);
            }
        }

        public bool ErrorTag
        {
            get
            {
                return SelectedTag == null;
            }
        }

        public Tag SelectedTag
        {
            get
            {
                return selectedTag;
            }
            set
            {
                if (object.Equals(selectedTag, value))
                    return;

                SetProperty(ref selectedTag, value, nameof(SelectedTag));
                // A new tag always rebuilds Levels and clears the level, which forces a fresh
                // level choice; clearing the tag sets Levels to null rather than to an empty list.
                if (value != null)
                {
                    ParseTagLevels();
                    SelectedLevel = null;
                }
                else
                {
                    Levels = null;
                    SelectedLevel = null;
                }

                // Runs after the new tag is stored; it reads EditObject, so InitModel must have
                // set EditObject first.
                OnSelectTag(value);
                OnPropertyChanged(() => ErrorTag);
                OnPropertyChanged(nameof(ErrorTag));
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
                    return;

                SetProperty(ref selectedLevel, value, nameof(SelectedLevel));
                OnPropertyChanged(() => ErrorLevel);
                OnPropertyChanged(nameof(ErrorLevel));
            }
        }

        public TagType SelectedTagType
        {
            get
            {
                return selectedTagType;
            }
            set
            {

                // The setter has no early return, so assigning the same type again still reloads
                // the tags and clears the tag and level below.
                if (value != selectedTagType)
                {
                    Levels = new System.Collections.ObjectModel.ObservableCollection<string>();
                }

                SetProperty(ref selectedTagType, value, nameof(SelectedTagType));
                if (value != null)
                {
                    OnSelectTagType(value.Id);
                }
                else
                {
                    // A null type leaves both Levels and Tag null, not empty.
                    Levels = null;
                    Tag = null;
                }

                OnPropertyChanged(() => Error);
                // Because the tag and level are cleared here, InitModel has to assign SelectedTag
                // and SelectedLevel after SelectedTagType.
                SelectedTag = null;
                SelectedLevel = null;
                OnPropertyChanged(nameof(Error));
            }
        }

        public bool IsTagAlreadyUsed
        {
            get
            {
                return isTagAlreadyUsed;
            }

            set
            {
                if (isTagAlreadyUsed == value)
                    return;

                isTagAlreadyUsed = value;
                OnPropertyChanged(nameof(IsTagAlreadyUsed));
            }
        }

        public bool IsSelectLevelEnabled
        {
            get
            {
                return isLevelComboboxEnabled;
            }

            set
            {
                if (isLevelComboboxEnabled == value)
                    return;

                isLevelComboboxEnabled = value;
                OnPropertyChanged(nameof(IsSelectLevelEnabled));
            }
        }

        public bool IsSelectTagEnabled
        {
            get
            {
                return isTagComboboxEnabled;
            }

            set
            {
                if (isTagComboboxEnabled == value)
                    return;

                isTagComboboxEnabled = value;
                OnPropertyChanged(nameof(IsSelectTagEnabled));
            }
        }

        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;
            // The cast throws if the first parameter is not a Vehicle.
            var vehicle = (Vehicle)Parameters[0];
            if (DataAction == DataAction.New)
            {
                EditObject = new TagLink
                {
                    Vehicle = vehicle,
                    VehicleId = vehicle.Id
                };
            }
            else
            {
                // Only entities already loaded in the context are searched, so the edited link
                // must be in Local, because the next line reads its Tag.
                EditObject = DbContext.TagLink.Local.SingleOrDefault(x => x.Id == EditObjectId && x.VehicleId == vehicle.Id);
                // Order matters: the type clears the tag and level, the tag then clears the level,
                // and the level is set last.
                SelectedTagType = EditObject.Tag.Type;
                SelectedTag = EditObject.Tag;
                SelectedLevel = EditObject.Level;
                IsSelectLevelEnabled = true;
                IsSelectTagEnabled = true;
            }

            // Loaded after the edit selections, which do not depend on this list.
            TagType = new System.Collections.ObjectModel.ObservableCollection<TagType>(DbContext.TagType.ToList());
            OnPropertyChanged(() => Error);
            OnPropertyChanged(() => ErrorLevel);
            OnPropertyChanged(() => ErrorTag);
        }

        public override void CheckForMandatoryData()
        {
            // Relies on InitModel having filled TagType; each missing data set adds its own
            // notification.
            if (!TagType.Any())
            {
                NotificationMessages.Add(tagTypesRequiredNotificationMessage);
            }

            if (!DbContext.Tag.Any())
            {
                NotificationMessages.Add(tagsRequiredNotificationMessage);
            }
        }

        public override void SaveChanges()
        {
            DialogResult = true;
            EditObject.Level = SelectedLevel;
            // With no tag selected, TagId becomes 0 and Tag becomes null, and ReturnValue passes
            // that id back.
            EditObject.TagId = SelectedTag == null ? 0 : SelectedTag.Id;
            EditObject.Tag = SelectedTag;
            ReturnValue = EditObject.TagId;
            // Edit needs no call here because EditObject came from Local and is already tracked
            // with its changed fields.
            switch (DataAction)
            {
                case DataAction.New:
                    DbContext.TagLink.Add(EditObject);
                    break;
                case DataAction.Delete:
                    DbContext.TagLink.Remove(EditObject);
                    break;
            }
        }


        #endregion

        #region Protected members definitions
        protected override bool IsModelValid()
        {
            // All three selections are required, and the chosen tag must not already be linked to
            // this vehicle.
            return !string.IsNullOrWhiteSpace(SelectedLevel) && SelectedTag != null && SelectedTagType != null && !IsTagAlreadyUsed;
        }
        #endregion

        #region Private helpers
        void ParseTagLevels()
        {
            // A tag with no level string gives an empty level list instead of null.
            if (SelectedTag == null || string.IsNullOrWhiteSpace(SelectedTag.Levels))
            {
                Levels = new System.Collections.ObjectModel.ObservableCollection<string>();
                return;
            }

            // Empty pieces are dropped but nothing is trimmed, so "A,,B" yields A and B, while "A,
            // B" yields "A" and " B".
            var options = SelectedTag.Levels.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            Levels = new System.Collections.ObjectModel.ObservableCollection<string>(options);
            OnPropertyChanged(() => Levels);
        }

        void OnSelectTag(Tag selectedTag)
        {
            if (selectedTag != null)
            {
                // Choosing the tag the edited link already has is never flagged as used, and the
                // list is reloaded with every tag of the current type.
                if (selectedTag == EditObject.Tag)//edit mode
                {
                    IsTagAlreadyUsed = false;
                    var tagsByType = DbContext.Tag.Where(x => x.TypeId == SelectedTagType.Id).ToList();
                    Tag = new System.Collections.ObjectModel.ObservableCollection<Tag>(tagsByType);
                }
                else
                {
                    // Any other tag counts as used if a TagLink of the same vehicle that is
                    // already loaded in the context references its id.
                    var alreadyUsedTags = DbContext.TagLink.Local.Where(x => x.VehicleId == EditObject.VehicleId)
                   .Select(x => x.TagId).ToList();
                    IsTagAlreadyUsed = alreadyUsedTags.Contains(selectedTag.Id);
                }

                // Only updated when a tag is chosen; clearing the tag keeps the previous message.
                ToolTipMessage = IsTagAlreadyUsed ? tagAlreadyUsedErrorMesaage : null;
            }
            else
            {
                IsTagAlreadyUsed = false;
            }

            // The level picker is enabled after choosing an unused tag and also when the tag is
            // cleared, since the flag is then false.
            IsSelectLevelEnabled = !IsTagAlreadyUsed;
        }

        void OnSelectTagType(int selectedTagTypeId)
        {
            // When editing or deleting with the edited link's own tag type, every tag of that type
            // is listed, so the current tag stays selectable.
            if (DataAction == DataAction.Edit || DataAction == DataAction.Delete)
            {
                if (selectedTagTypeId == EditObject.Tag.TypeId) //edit mode
                {
                    var tagsByType = DbContext.Tag.Where(x => x.TypeId == selectedTagTypeId).ToList();
                    Tag = new System.Collections.ObjectModel.ObservableCollection<Tag>(tagsByType);
                    if (Tag.Any())
                    {
                        IsSelectTagEnabled = true;
                        ToolTipMessage = null;
                    }
                    else
                    {
                        IsSelectTagEnabled = false;
                        ToolTipMessage = unableToSelectTagErrorMessage;
                        OnPropertyChanged(() => ErrorTag);
                        OnPropertyChanged(() => ErrorLevel);
                    }

                    // The level picker stays off until a tag is chosen; OnSelectTag turns it back
                    // on.
                    IsSelectLevelEnabled = false;
                    return;
                }
            }

            // Otherwise, tags that a loaded link in the same company already uses for this type
            // are excluded; for example, a tag linked to another vehicle of the company is not
            // offered.
            var alreadyUsedTagsByType = DbContext.TagLink.Local.Where(x => x.CompanyId == EditObject.CompanyId && x.Tag.TypeId == selectedTagTypeId)
                .Select(x => x.TagId).ToList();

            // The excluded ids are put into a list first, so the tag query can filter against
            // them.
            var tags = DbContext.Tag.Where(x => !alreadyUsedTagsByType.Contains(x.Id) && x.TypeId == selectedTagTypeId).ToList();
            Tag = new System.Collections.ObjectModel.ObservableCollection<Tag>(tags);
            if (Tag.Any())
            {
                IsSelectTagEnabled = true;
                ToolTipMessage = null;
            }
            else
            {
                // When no tag is left to choose, the tag picker is disabled and the
                // unable-to-select message is shown.
                IsSelectTagEnabled = false;
                ToolTipMessage = unableToSelectTagErrorMessage;
                OnPropertyChanged(() => ErrorTag);
                OnPropertyChanged(() => ErrorLevel);
            }

            IsSelectLevelEnabled = false;
        }
        #endregion

        #region Private definitions
        private TagType selectedTagType;
        private Tag selectedTag;
        private string selectedLevel;
        private System.Collections.ObjectModel.ObservableCollection<TagType> tagType;
        private System.Collections.ObjectModel.ObservableCollection<Tag> tags;
        private System.Collections.ObjectModel.ObservableCollection<string> levels;
        private string toolTipMessage;
        private bool isTagAlreadyUsed;
        private bool isLevelComboboxEnabled;
        private bool isTagComboboxEnabled;


        #endregion
    }
}
