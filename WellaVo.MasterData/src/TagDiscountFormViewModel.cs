/*
 * Drives a form for creating, editing or deleting a company's tag-discount link. The user picks a
 * tag type, then a tag of that type, then one of that tag's comma-separated levels. Picking a type
 * reloads the tag list and leaves out tags whose levels are all taken by the company's links in
 * the context's Local set. Picking a tag works out the levels still free, and picking a level
 * loads the matching goods items. InitModel must run first: it reads the company from
 * Parameters[0] and, when not creating, the existing link from Parameters[1]. SaveChanges writes
 * the selections back onto EditObject and adds it to or removes it from the context, depending on
 * DataAction.
 */
namespace WellaVo.MasterData
{
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using Omu.ValueInjecter;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;
    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// Form for Tag Discounts.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class TagDiscountFormViewModel : FormViewModelBase<TagDiscountLink>, IDataErrorInfo
    {
        /// <summary>
        /// Localized messages are resolved once, when the form is constructed. OnSelectTag,
        /// OnSelectTagType and CheckForMandatoryData show them.
        /// </summary>
        private string tagAlreadyUsedErrorMesaage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TagAlreadyUsedErrorMesaage", null, null);
        private string unableToSelectTagErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:UnableToSelectTagErrorMessage", null, null);
        private string tagTypesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TagTypesRequiredNotificationMessage", null, null);
        private string tagsRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TagsRequiredNotificationMessage", null, null);

        private Tag selectedTag;

        private TagType selectedTagType;

        private string selectedLevel;

        /// <summary>
        /// Holds a property-by-property copy of the edited link, which InitModel takes after it has
        /// replayed the existing selections.
        /// </summary>
        private TagDiscountLink originalData;

        private ObservableCollection<TagType> tagTypes;

        private ObservableCollection<Tag> tags;

        private ObservableCollection<string> levels;

        private List<Item> items;

        private string toolTipMessage;

        private bool isTagAlreadyUsed;

        private bool isSelectLevelEnabled;

        private bool isSelectTagEnabled;

        /// <summary>
        /// Starts with empty collections so bindings see non-null lists until InitModel and the
        /// selection setters replace them.
        /// </summary>
        public TagDiscountFormViewModel()
        {
            TagType = new ObservableCollection<TagType>();
            Tag = new ObservableCollection<Tag>();
            Levels = new ObservableCollection<string>();
            IsDetail = true;
        }

        /// <summary>
        /// Gets or sets the Tag types.
        /// </summary>
        public ObservableCollection<TagType> TagType
        {
            get
            {
                return tagTypes;
            }

            set
            {
                // Equals compares the collection references here, so assigning a new collection
                // always raises the change, even when it has the same contents.
                if (Equals(tagTypes, value))
                {
                    return;
                }

                tagTypes = value;
                OnPropertyChanged("TagType");
            }
        }

        /// <summary>
        /// Gets or sets the Tags.
        /// </summary>
        public ObservableCollection<Tag> Tag
        {
            get
            {
                return tags;
            }

            set
            {
                if (Equals(tags, value))
                {
                    return;
                }

                tags = value;
                OnPropertyChanged("Tag");
            }
        }

        /// <summary>
        /// Gets or sets the Levels for a given Tag.
        /// </summary>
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
                OnPropertyChanged("Levels");
            }
        }

        /// <summary>
        /// Gets or sets the appropriate Items for the given Tag and the given Tag Level.
        /// </summary>
        public List<Item> Items
        {
            get
            {
                return items;
            }

            set
            {
                if (Equals(items, value))
                {
                    return;
                }

                items = value;
                OnPropertyChanged("Items");
            }
        }

        /// <summary>
        /// OnSelectTagType sets this when no tag can be chosen for the type, and OnSelectTag sets
        /// it while the picked tag is marked as already used. Both clear it otherwise.
        /// </summary>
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
        /// True while no tag type is chosen. This is separate from the explicit
        /// IDataErrorInfo.Error, which always returns null.
        /// </summary>
        public bool Error
        {
            get
            {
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

        /// <summary>
        /// Gets or sets the selected Tag.
        /// </summary>
        public Tag SelectedTag
        {
            get
            {
                return selectedTag;
            }

            set
            {
                if (Equals(selectedTag, value))
                {
                    return;
                }

                // When the user switches from one tag to another, the old levels and level are
                // cleared first so that a level of the previous tag cannot survive. Clearing the
                // level also sets Items to null.
                if (value != null && selectedTag != null && selectedTag.Id != value.Id)
                {
                    Levels = null;
                    SelectedLevel = null;
                }
                
                // The field must be stored before ParseTagLevels runs, because that method reads
                // SelectedTag rather than its argument to get the level list.
                SetProperty(ref selectedTag, value);
                if (value != null)
                {
                    ParseTagLevels(value.Id);                    
                }
                else
                {
                    Levels = null;
                    SelectedLevel = null;
                }

                // OnSelectTag decides, from the already-used flag, whether level selection is
                // enabled.
                OnSelectTag(value);

                OnPropertyChanged(() => ErrorTag);
                OnPropertyChanged(() => SelectedLevel);
                OnPropertyChanged("ErrorTag");
                OnPropertyChanged("Item");
            }
        }

        /// <summary>
        /// Gets or sets the selected Level.
        /// </summary>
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

                SetProperty(ref selectedLevel, value);
                OnPropertyChanged(() => ErrorLevel);

                // A non-empty level needs selectedTag to be set, since the query reads its Id. It
                // keeps only links that have an item, this tag, exactly this level, and an item in
                // the Goods category, and it eagerly loads each item's measure unit.
                if (!string.IsNullOrEmpty(SelectedLevel))
                {
                    Items = DbContext.TagLink.Where(x => x.ItemId.HasValue && x.TagId == selectedTag.Id && string.Compare(x.Level, SelectedLevel) == 0 && x.Item.CategoryId == EnumConstants.Goods.Id).Include(x => x.Item.MeasureUnit).Select(x => x.Item).ToList();
                }
                else
                {
                    Items = null;
                }

                OnPropertyChanged("ErrorLevel");
                OnPropertyChanged("Item");
            }
        }

        /// <summary>
        /// Gets or sets the selected Tag Type.
        /// </summary>
        public TagType SelectedTagType
        {
            get
            {
                return selectedTagType;
            }

            set
            {
                if (Equals(selectedTagType, value))
                {
                    return;
                }

                // Switching between two different types first empties the level list.
                // OnSelectTagType then loads the tags of the new type, and clearing the type drops
                // both the levels and the tags.
                if (value != null && selectedTagType != null && value.Id != selectedTagType.Id)
                {
                    Levels = new ObservableCollection<string>();
                }
                
                SetProperty(ref selectedTagType, value);
                if (value != null)
                {
                    OnSelectTagType(value.Id);
                }
                else
                {
                    Levels = null;
                    Tag = null;
                }

                OnPropertyChanged(() => Error);
                // Every type change resets the tag and the level, so callers must set the type
                // before the tag and the tag before the level, as InitModel does.
                SelectedTag = null;
                SelectedLevel = null;                
                OnPropertyChanged(() => SelectedTag);
                OnPropertyChanged(() => SelectedLevel);
                OnPropertyChanged(() => Levels);
                OnPropertyChanged(() => Tag);
                OnPropertyChanged("Error");
                OnPropertyChanged("Item");
            }
        }

        /// <summary>
        /// When true, IsModelValid fails and OnSelectTag disables level selection.
        /// </summary>
        public bool IsTagAlreadyUsed
        {
            get
            {
                return isTagAlreadyUsed; 
            }

            set
            {
                if (isTagAlreadyUsed == value)
                {
                    return;
                }

                isTagAlreadyUsed = value;
                OnPropertyChanged("IsTagAlreadyUsed");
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
                OnPropertyChanged("IsSelectLevelEnabled");
            }
        }

        public bool IsSelectTagEnabled
        {
            get
            {
                return isSelectTagEnabled;
            }

            set
            {
                if (isSelectTagEnabled == value)
                {
                    return;
                }

                isSelectTagEnabled = value;
                OnPropertyChanged("IsSelectTagEnabled");
            }
        }

        string IDataErrorInfo.Error
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gives IDataErrorInfo per-property messages in a cascade. The tag is required only once a
        /// type is chosen, and the level only once both a type and a tag are chosen. A null or
        /// unknown column name returns null, which means no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName != null)
                {
                    switch (columnName)
                    {
                        case "SelectedTagType":
                            if (SelectedTagType == null)
                            {
                                return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TagTypeReqired", null, null);
                            }

                            break;

                        case "SelectedTag":
                            if (SelectedTagType != null && SelectedTag == null)
                            {
                                return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TagRequired", null, null);
                            }

                            break;

                        case "SelectedLevel":
                            if (SelectedTagType != null && SelectedTag != null && string.IsNullOrEmpty(SelectedLevel))
                            {
                                return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:LevelRequired", null, null);
                            }

                            break;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// The public method that is called when a form is opened.
        /// </summary>
        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;
            // Parameters[0] must be the owning Company. A new link is bound to it by both id and
            // reference.
            var parentObject = (Company)Parameters[0];
            if (DataAction == DataAction.New)
            {
                EditObject = new TagDiscountLink();
                EditObject.CompanyId = parentObject.Id;
                EditObject.Company = parentObject;
            }
            else
            {
                originalData = new TagDiscountLink();
                // EditObject must be assigned before the selections are replayed. OnSelectTagType
                // reads EditObject.Tag, and ParseTagLevels reads EditObject.CompanyId.
                EditObject = (TagDiscountLink)Parameters[1];
                // The existing selections are replayed in the order type, tag, level, because each
                // setter resets the ones after it. Reselecting the link's own tag instance lists
                // every tag of its type, and ParseTagLevels skips EditObject by reference, so the
                // link's own level stays selectable.
                SelectedTagType = EditObject.Tag.Type;
                SelectedTag = EditObject.Tag;
                SelectedLevel = EditObject.Level;
                IsSelectLevelEnabled = true;
                IsSelectTagEnabled = true;
                originalData.InjectFrom(EditObject);
            }

            // Load fills the context's Local set with every tag type, and the list the form
            // exposes is then built from that set.
            DbContext.TagType.Load();
            TagType = new ObservableCollection<TagType>(DbContext.TagType.Local);
            OnPropertyChanged(() => Error);
            OnPropertyChanged(() => ErrorLevel);
            OnPropertyChanged(() => ErrorTag);
        }

        /// <summary>
        /// Depends on TagType having been filled by InitModel. It adds a notification when no tag
        /// types are loaded, or when the database holds no tags at all.
        /// </summary>
        public override void CheckForMandatoryData()
        {
            if (!TagType.Any())
            {
                NotificationMessages.Add(tagTypesRequiredNotificationMessage);
            }

            if (!DbContext.Tag.Any())
            {
                NotificationMessages.Add(tagsRequiredNotificationMessage);
            }
        }

        /// <summary>
        /// The public method that is called when 'Save' button is clicked.
        /// </summary>
        public override void SaveChanges()
        {
            DialogResult = true;
            EditObject.Level = SelectedLevel;
            // TagId becomes 0 when no tag is selected. The next lines dereference SelectedTagType,
            // so a type is expected to be chosen.
            EditObject.TagId = SelectedTag == null ? 0 : SelectedTag.Id;
            EditObject.Tag = SelectedTag;
            EditObject.TagTypeId = SelectedTagType.Id;
            EditObject.TagType = SelectedTagType;
            ReturnValue = EditObject.TagId;
            // Only New adds the link and only Delete removes it. Edit has no branch, so its
            // changes are just the assignments above on EditObject.
            switch (DataAction)
            {
                case DataAction.New:
                    DbContext.TagDiscountLink.Add(EditObject);
                    break;

                case DataAction.Delete:
                    DbContext.TagDiscountLink.Remove(EditObject);
                    break;
            }
        }

        protected override bool IsModelValid()
        {
            // A link is valid only with a type, a tag and a non-blank level chosen, and with the
            // tag not marked as already used.
            return !string.IsNullOrWhiteSpace(SelectedLevel) && SelectedTag != null && SelectedTagType != null && !IsTagAlreadyUsed;
        }

        /// <summary>
        /// Offers the tag's levels minus those used by the company's other links for the same tag
        /// in the Local set. For example, with Levels "A,B,C" and another link on level B, Levels
        /// becomes [A, C]. When no level is left, Levels becomes null.
        /// </summary>
        private void ParseTagLevels(int tagId)
        {
            if (SelectedTag == null || string.IsNullOrWhiteSpace(SelectedTag.Levels))
            {
                return;
            }
            
            // Comparing by reference excludes the link being edited, so its own level is not
            // counted as used.
            var alreadyUsedLevels = DbContext.TagDiscountLink.Local.Where(x => x.CompanyId == EditObject.CompanyId && x.TagId == tagId && !ReferenceEquals(x, EditObject)).Select(x => x.Level).ToList();
            // Empty entries are dropped, so "A,,B" gives [A, B], but entries are not trimmed, so
            // "A, B" gives "A" and " B".
            var allLevels = SelectedTag.Levels.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach (var alreadyUsedLevel in alreadyUsedLevels)
            {
                // List.Remove drops only the first matching entry, so each used link takes away
                // one occurrence of its level.
                allLevels.Remove(alreadyUsedLevel);
            }

            if (allLevels.Count == 0)
            {
                Levels = null;
            }
            else
            {
                Levels = new ObservableCollection<string>(allLevels);
            }

            OnPropertyChanged(() => Levels);
        }

        /// <summary>
        /// The picked tag is checked by reference against the edited link's tag. On a match, the
        /// tag is treated as not already used and the full tag list for the selected type is
        /// reloaded, so the original tag stays available. This branch reads SelectedTagType.Id.
        /// </summary>
        private void OnSelectTag(Tag selectedTag)
        {
            if (selectedTag != null)
            {
                if (ReferenceEquals(selectedTag, EditObject.Tag))
                {
                    IsTagAlreadyUsed = false;
                    var allTags = DbContext.Tag.Where(x => x.TypeId == SelectedTagType.Id).ToList();
                    Tag = new ObservableCollection<Tag>(allTags);
                }

                ToolTipMessage = IsTagAlreadyUsed ? tagAlreadyUsedErrorMesaage : null;
            }
            else
            {
                IsTagAlreadyUsed = false;
            }

            IsSelectLevelEnabled = !IsTagAlreadyUsed;
        }

        /// <summary>
        /// For an edit or delete that stays on the link's original type, every tag of that type is
        /// listed. Otherwise the tags that IsTagFree reports as fully used by this company's local
        /// links are left out. Every local link read here must have its Tag and that tag's Levels
        /// available.
        /// </summary>
        private void OnSelectTagType(int selectedTagTypeId)
        {
            if (DataAction == DataAction.Edit || DataAction == DataAction.Delete)
            {
                if (selectedTagTypeId == EditObject.Tag.TypeId)
                {
                    var allTags = DbContext.Tag.Where(x => x.TypeId == selectedTagTypeId).ToList();
                    Tag = new ObservableCollection<Tag>(allTags);                    
                }
                else
                {
                    var alreadyUsedTagsByType = DbContext.TagDiscountLink.Local.Where(x => x.CompanyId == EditObject.CompanyId && x.Tag.TypeId == selectedTagTypeId && !IsTagFree(selectedTagTypeId, x.TagId, x.Tag.Levels.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length)).Select(x => x.TagId).ToList();
                    var allTags = DbContext.Tag.Where(x => !alreadyUsedTagsByType.Contains(x.Id) && x.TypeId == selectedTagTypeId).ToList();
                    Tag = new ObservableCollection<Tag>(allTags);
                }
            }
            else
            {
                var alreadyUsedTagsByType = DbContext.TagDiscountLink.Local.Where(x => x.CompanyId == EditObject.CompanyId && x.Tag.TypeId == selectedTagTypeId && !IsTagFree(selectedTagTypeId, x.TagId, x.Tag.Levels.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length)).Select(x => x.TagId).ToList();
                var allTags = DbContext.Tag.Where(x => !alreadyUsedTagsByType.Contains(x.Id) && x.TypeId == selectedTagTypeId).ToList();
                Tag = new ObservableCollection<Tag>(allTags);
            }

            // An empty list disables tag selection and shows the explanatory tooltip. Level
            // selection is always disabled until a tag is picked.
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
            
            IsSelectLevelEnabled = false;
        }

        /// <summary>
        /// Counts the company's local links for the given type and tag, and reports the tag as used
        /// up only when that count equals its number of levels. For example, a tag with levels
        /// "A,B" and two such links is not free, while with one link it is.
        /// </summary>
        private bool IsTagFree(int tagTypeId, int tagId, int levelsCount)
        {
            var allUsedTags = DbContext.TagDiscountLink.Local.Where(x => x.CompanyId == EditObject.CompanyId && x.TagTypeId == tagTypeId && x.TagId == tagId).Select(x => new { x.Tag, x.Level }).ToList();
            if (allUsedTags.Count == levelsCount)
            {
                // This tag is used for all its levels
                return false;
            }

            // There are free levels of this tag
            return true;
        }
    }
}
