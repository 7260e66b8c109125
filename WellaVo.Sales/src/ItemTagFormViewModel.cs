/*
 * A dialog model that links a tag and one of its levels to an item, as a TagLink entity in the
 * shared DbContext. The selections cascade: choosing a tag type loads the selectable tags and
 * clears the tag and level. Choosing a tag splits its comma-separated levels and checks whether
 * the item already uses that tag. Because each setter resets the choices below it, the type must
 * be set before the tag, and the tag before the level. InitModel creates or loads the link, and
 * SaveChanges writes the selections back and adds or removes the entity in the context.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using WPFLocalizeExtension.Extensions;
using WellaVo.Data.Models;
using System;
using WellaVo.Infrastructure;
using System.Collections.ObjectModel;

namespace WellaVo.Sales
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class ItemTagFormViewModel : FormViewModelBase<TagLink>
    {
        private Tag selectedTag;
        private TagType selectedTagType;
        private string selectedLevel;
        private ObservableCollection<TagType> _tagType;
        private ObservableCollection<Tag> _tag;
        private ObservableCollection<string> _levels;
        private string _toolTipMessage;
        private bool _isTagAlreadyUsed;
        private bool _isSelectLevelEnabled;
        private bool _isSelectTagEnabled;

        /// <summary>
        /// These messages are resolved from the resource keys once, when the view model is
        /// constructed.
        /// </summary>
        private string tagAlreadyUsedErrorMesaage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TagAlreadyUsedErrorMesaage");
        private string unableToSelectTagErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:UnableToSelectTagErrorMessage");
        private string tagTypesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TagTypesRequiredNotificationMessage");
        private string tagsRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TagsRequiredNotificationMessage");

        public ItemTagFormViewModel()
        {
            TagType = new ObservableCollection<TagType>();
            Tag = new ObservableCollection<Tag>();
            Levels = new ObservableCollection<string>();
        }

        public ObservableCollection<TagType> TagType
        {

            get { return _tagType; }
            set
            {
                if (Equals(_tagType, value)) return;
                _tagType = value;
                OnPropertyChanged("TagType");
            }
        }

        public ObservableCollection<Tag> Tag
        {
            get { return _tag; }
            set
            {
                if (Equals(_tag, value)) return;
                _tag = value;
                OnPropertyChanged("Tag");
            }
        }

        public ObservableCollection<string> Levels
        {
            get { return _levels; }
            set
            {
                if (Equals(_levels, value)) return;
                _levels = value;
                OnPropertyChanged("Levels");
            }
        }

        public string ToolTipMessage
        {
            get { return _toolTipMessage; }
            set
            {
                if (string.Equals(_toolTipMessage, value, StringComparison.Ordinal)) { return; }
                _toolTipMessage = value;
                OnPropertyChanged("ToolTipMessage");
            }
        }

        /// <summary>
        /// Error, ErrorLevel and ErrorTag are computed from the selections, so the selection
        /// setters raise their change notifications by hand.
        /// </summary>
        public bool Error
        {
            get { return SelectedTagType == null; }
        }

        public bool ErrorLevel
        {
            get { return string.IsNullOrWhiteSpace(SelectedLevel); }
        }

        public bool ErrorTag
        {
            get { return SelectedTag == null; }
        }

        public Tag SelectedTag
        {
            get { return selectedTag; }
            set
            {
                // Returning early on the same value stops OnSelectTag from running again and
                // reloading the tag list.
                if (Equals(selectedTag, value)) return;
                SetProperty(ref selectedTag, value, "SelectedTag");

                if (value != null)
                {
                    ParseTagLevels();
                }
                else
                {
                    // Clearing a tag also clears the level list and the level, so no level from a
                    // previous tag stays selected.
                    Levels = null;
                    SelectedLevel = null;
                }

                OnSelectTag(value);
                OnPropertyChanged(() => this.ErrorTag);
                OnPropertyChanged("ErrorTag");
            }
        }

        public string SelectedLevel
        {
            get { return selectedLevel; }
            set
            {
                if (string.Equals(selectedLevel, value, StringComparison.Ordinal)) { return; }
                SetProperty(ref selectedLevel, value, "SelectedLevel");
                OnPropertyChanged(() => this.ErrorLevel);
                OnPropertyChanged("ErrorLevel");
            }
        }

        public TagType SelectedTagType
        {
            get { return selectedTagType; }
            set
            {
                // The type setter has no equality guard. Setting the same type again still reloads
                // the tag list and clears the tag and the level below.
                if (value != selectedTagType)
                {
                    Levels = new ObservableCollection<string>();
                }

                SetProperty(ref selectedTagType, value, "SelectedTagType");

                if (value != null)
                {
                    OnSelectTagType(value.Id);
                }
                else
                {
                    Levels = null;
                    Tag = null;
                }

                OnPropertyChanged(() => this.Error);
                // The type is set first, so resetting the tag and level afterwards leaves nothing
                // picked under the new type. In InitModel, the tag and level are therefore
                // assigned after this setter.
                SelectedTag = null;
                SelectedLevel = null;
                OnPropertyChanged("Error");
            }
        }

        public bool IsTagAlreadyUsed
        {
            get { return _isTagAlreadyUsed; }

            set
            {
                if (_isTagAlreadyUsed == value)
                {
                    return;
                }

                _isTagAlreadyUsed = value;
                OnPropertyChanged("IsTagAlreadyUsed");
            }
        }

        public bool IsSelectLevelEnabled
        {
            get { return _isSelectLevelEnabled; }
            set
            {
                if (_isSelectLevelEnabled == value) { return; }
                _isSelectLevelEnabled = value;
                OnPropertyChanged("IsSelectLevelEnabled");
            }
        }

        public bool IsSelectTagEnabled
        {
            get { return _isSelectTagEnabled; }
            set
            {
                if (_isSelectTagEnabled == value) { return; }
                _isSelectTagEnabled = value;
                OnPropertyChanged("IsSelectTagEnabled");
            }
        }




        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;

            var item = (Item)Parameters[0];

            if (DataAction == DataAction.New)
            {
                EditObject = new TagLink { Item = item, ItemId = item.Id };
            }
            else
            {
                // The link is searched for only among entities already loaded in the context
                // (Local), matching both the link id and the item. EditObject is set before
                // SelectedTagType because OnSelectTagType reads EditObject.Tag.
                EditObject = DbContext.TagLink.Local.SingleOrDefault(x => x.Id == EditObjectId && x.ItemId == item.Id);
                SelectedTagType = EditObject.Tag.Type;
                SelectedTag = EditObject.Tag;
                SelectedLevel = EditObject.Level;
                IsSelectLevelEnabled = true;
                IsSelectTagEnabled = true;
            }

            // The tag types load after the edit selections, so CheckForMandatoryData sees this
            // list.
            TagType = new ObservableCollection<TagType>(DbContext.TagType.ToList());
            OnPropertyChanged(() => this.Error);
            OnPropertyChanged(() => this.ErrorLevel);
            OnPropertyChanged(() => this.ErrorTag);
        }

        public override void CheckForMandatoryData()
        {
            if (!TagType.Any())
            {
                NotificationMessages.Add(tagTypesRequiredNotificationMessage);
            }

            // Tags are counted in the database table, not in the filtered Tag list, so a type with
            // every tag taken does not trigger this message.
            if (!DbContext.Tag.Any())
            {
                NotificationMessages.Add(tagsRequiredNotificationMessage);
            }

        }

        public override void SaveChanges()
        {
            DialogResult = true;
            EditObject.Level = SelectedLevel;
            // TagId falls back to 0 when no tag is selected. That id is also what the dialog
            // returns.
            EditObject.TagId = SelectedTag == null ? 0 : SelectedTag.Id;
            EditObject.Tag = SelectedTag;
            ReturnValue = EditObject.TagId;

            // For Update nothing is added or removed. The entity came from TagLink.Local, so the
            // fields set above stay on the tracked object.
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

        protected override bool IsModelValid()
        {
            // Besides the three selections, a tag the item already uses makes the form invalid.
            return !string.IsNullOrWhiteSpace(this.SelectedLevel) && this.SelectedTag != null && this.SelectedTagType != null && !this.IsTagAlreadyUsed;
        }

        private void ParseTagLevels()
        {
            if (SelectedTag == null || string.IsNullOrWhiteSpace(SelectedTag.Levels))
            {
                Levels = new ObservableCollection<string>();
                SelectedLevel = null;
                return;
            }

            // Empty pieces are dropped but entries are not trimmed. For example, "A,,B" gives
            // ["A","B"], while "A, B" gives ["A"," B"].
            var levels = SelectedTag.Levels.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            Levels = new ObservableCollection<string>(levels);
            OnPropertyChanged(() => Levels);
        }

        private void OnSelectTag(Tag selectedTag)
        {
            if (selectedTag != null)
            {
                // When the chosen tag is the link's current tag, it is never reported as used. The
                // list is reloaded with every tag of the type, so the current tag stays
                // selectable.
                if (selectedTag == EditObject.Tag)
                {
                    IsTagAlreadyUsed = false;

                    var cc = DbContext.Tag.Where(x => x.TypeId == SelectedTagType.Id).ToList();
                    Tag = new ObservableCollection<Tag>(cc);

                }
                else
                {
                    // search in local , item link already validated  
                    var alreadyUsedTags = DbContext.TagLink.Local.Where(x => x.ItemId == EditObject.ItemId).Select(x => x.TagId).ToList();

                    // In the other case the tag counts as used when any loaded link of this item
                    // already points to its id. For a new link, EditObject.Tag is null, so every
                    // non-null tag takes this path.
                    IsTagAlreadyUsed = alreadyUsedTags.Contains(selectedTag.Id);
                }
                ToolTipMessage = IsTagAlreadyUsed ? tagAlreadyUsedErrorMesaage : null;
            }
            else
            {
                IsTagAlreadyUsed = false;
            }

            // The level picker is enabled only for a tag the item does not use yet, or when the
            // tag is cleared.
            IsSelectLevelEnabled = !IsTagAlreadyUsed;
        }

        private void OnSelectTagType(int selectedTagTypeId)
        {
            // When editing, tags of the link's own type are all listed, so the current tag can be
            // reselected. For any other type, tags already linked in the context under the same
            // CompanyId are left out.
            if (DataAction == DataAction.Update || DataAction == DataAction.Delete)
            {

                if (selectedTagTypeId == EditObject.Tag.TypeId)
                {
                    var cc = DbContext.Tag.Where(x => x.TypeId == selectedTagTypeId).ToList();  // select only those on tag type of the item Editing : 
                    Tag = new ObservableCollection<Tag>(cc);
                }

                else
                {
                    // search in local those apart item link already validated  
                    var alreadyUsedTagsByType = DbContext.TagLink.Local.Where(x => x.CompanyId == EditObject.CompanyId && x.Tag.TypeId == selectedTagTypeId).Select(x => x.TagId).ToList();

                    // alreadyUsedTagsByType is a list in memory, so Contains checks each tag id
                    // against the ids collected from Local.
                    var cc = DbContext.Tag.Where(x => !alreadyUsedTagsByType.Contains(x.Id) && x.TypeId == selectedTagTypeId).ToList();
                    Tag = new ObservableCollection<Tag>(cc);
                }
            }

            else // new
            {
                // New links always use the exclusion. For example, if tags 1 to 3 are of this type
                // and a loaded link of the same company uses tag 2, only tags 1 and 3 are offered.
                var alreadyUsedTagsByType = DbContext.TagLink.Local.Where(x => x.CompanyId == EditObject.CompanyId && x.Tag.TypeId == selectedTagTypeId)
                                        .Select(x => x.TagId).ToList();
                var cc = DbContext.Tag.Where(x => !alreadyUsedTagsByType.Contains(x.Id) && x.TypeId == selectedTagTypeId).ToList();
                Tag = new ObservableCollection<Tag>(cc);
            }

            if (Tag.Any())
            {
                IsSelectTagEnabled = true;
                ToolTipMessage = null;
            }
            else
            {
                // With no tag left to offer, the tag picker is disabled and the tooltip explains
                // why. The error flags are refreshed, since the tag and level cannot be filled.
                IsSelectTagEnabled = false;
                ToolTipMessage = unableToSelectTagErrorMessage;
                OnPropertyChanged(() => ErrorTag);
                OnPropertyChanged(() => ErrorLevel);
            }

            // The level stays locked after a type change until OnSelectTag enables it for a chosen
            // tag.
            IsSelectLevelEnabled = false;
        }
    }
}
