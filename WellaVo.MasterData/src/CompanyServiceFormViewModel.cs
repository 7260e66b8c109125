/*
 * Drives a form for adding, viewing, editing or deleting an Item in the service category, together
 * with an optional picture, one skill link (skill type, skill, level) and one tag link (tag type,
 * tag, level). InitModel must run first: it picks or creates EditObject from DataAction,
 * EditObjectId and Parameters, loads the picture and the type lists, and restores any existing
 * links by setting the selections. Setting a selected type or item cascades through private
 * handlers that reload the dependent list and, after the first call, clear the link. SaveChanges
 * registers the item change in the context, then stores the picture, skill link and tag link, and
 * builds a ServiceForCompany as ReturnValue. The hasSkillLink and hasTagLink flags, set in
 * InitModel, tell the store methods whether a link should be removed or added.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using WPFLocalizeExtension.Extensions;
using DataAction = WellaVo.Infrastructure.DataAction;

namespace WellaVo.MasterData
{
    /// <summary>
    /// Manage Company service or product form view model
    /// </summary>
    /// 
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CompanyServiceFormViewModel : FormViewModelBase<Item>
    {
        #region fields

        /// <summary>
        /// Resolved once per instance; CheckForMandatoryData adds it to NotificationMessages when
        /// no VAT rate exists.
        /// </summary>
        string vatRatesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:VatRatesRequiredNotificationMessage");
        /// <summary>
        /// Set only on the Add path of InitModel, where its Id becomes the new item's CategoryId.
        /// </summary>
        Category category;
        /// <summary>
        /// Row that ties EditObject.ResourceGuid to the picture. LoadLogo finds it and StoreLogo
        /// creates it; a non-null value stops StoreLogo from adding a second one.
        /// </summary>
        FilecabinetUsage fileCabinetUsage;
        /// <summary>
        /// These four flags let the first change of each selection keep the link's values.
        /// InitModel relies on this when it restores an existing link. Each flag is cleared only
        /// after a non-null selection has been handled; from then on, a change clears the dependent
        /// skill or tag values.
        /// </summary>
        private bool firstCallSelectedSkillType = true;
        private bool firstCallSelectedSkill = true;
        private bool firstCallSelectedTagType = true;
        private bool firstCallSelectedTag = true;

        #endregion fields

        #region constructor

        /// <summary>
        /// Constructor of the company service form view model.
        /// </summary>
        public CompanyServiceFormViewModel()
        {
            // The three picture commands only change Logo and DisplayLogo. The database is touched
            // later, when StoreLogo runs during SaveChanges.
            UploadImageCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(OnUploadImageCommand);
            DownloadImageCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(OnDownloadImageCommand);
            RemoveImageCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(OnRemoveImageCommand);
        }
        #endregion constructor

        #region properties

        /// <summary>
        /// return all available VAT ratesw
        /// </summary>
        public ObservableCollection<VatRate> VatRates
        {
            // Every read loads all VatRate rows. It returns the context's Local collection, so
            // bindings and CheckForMandatoryData see the same tracked instances.
            get
            {
                DbContext.VatRate.Load();
                return DbContext.VatRate.Local;
            }
        }

        /// <summary>
        /// Loads only measure units whose category is the Time or Distance category of the TimeUnit
        /// type. It returns the Local view, which holds every MeasureUnit the context tracks.
        /// </summary>
        public ObservableCollection<MeasureUnit> MeasureUnits
        {
            get
            {
                var timeCat = CategoryEnums.GetCategory(CategoryTypeEnum.TimeUnit,(int)TimeOrDistanceType.Time);
                var distanceCat = CategoryEnums.GetCategory(CategoryTypeEnum.TimeUnit, (int)TimeOrDistanceType.Distance);
                DbContext.MeasureUnit.Where(x=>x.CategoryId == timeCat.Id || x.CategoryId == distanceCat.Id).Load();
                return DbContext.MeasureUnit.Local;
            }
        }

        string headerText;
        /// <summary>
        /// Gets or sets the view header text.
        /// </summary>
        public string HeaderText
        {
            get { return headerText; }
            set
            {
                // Ordinal comparison, so a raise is skipped only for an exact match; "A" and "a"
                // count as different and still notify.
                if (String.Equals(headerText, value, StringComparison.Ordinal))
                    return;
                headerText = value;
                OnPropertyChanged("HeaderText");
            }
        }

        /// <summary>
        /// Check whether service is reserved or not.
        /// </summary>
        public bool IsReserved
        {
            // Reads EditObject, so this and the next two properties are usable only after
            // InitModel has set it.
            get { return EditObject.IsReserved; }
        }

        /// <summary>
        /// Check whether the grid or controls is in readonly mode or not.
        /// </summary>
        public override bool IsReadOnly
        {
            // True only when viewing a reserved item. Editing a reserved item is not read-only
            // here, but IsEnabled is false for it.
            get { return DataAction == DataAction.View && EditObject.IsReserved; }
        }

        /// <summary>
        /// Check whether the controls are enabled or not.
        /// </summary>
        public bool IsEnabled
        {
            // An added item is always enabled. Otherwise the controls are enabled only while the
            // item is not reserved, e.g. View of an unreserved item gives true.
            get { return DataAction == DataAction.Add || !EditObject.IsReserved; }
        }

        public byte[] Image
        {
            get
            {
                // Hiding the picture clears this view but keeps Logo, so StoreLogo can still find
                // and delete the stored file on save.
                if (Logo == null || !DisplayLogo)
                {
                    return null;
                }
                else
                {
                    return Logo.FileContent;
                }
            }
        }

        SkillType selectedSkillType;
        public SkillType SelectedSkillType
        {
            get { return selectedSkillType; }
            set
            {
                // The cascade in SelectedSkillTypeChanged runs only on a real change; setting the
                // same type again does not clear the chosen skill.
                if (Equals(selectedSkillType, value))
                    return;
                this.SetProperty(ref selectedSkillType, value);
                SelectedSkillTypeChanged();
            }
        }

        ObservableCollection<SkillType> skillType;
        public ObservableCollection<SkillType> SkillType
        {
            get { return skillType; }
            set
            {
                if (Equals(skillType, value))
                    return;
                skillType = value;
                OnPropertyChanged("SkillType");
            }
        }

        ObservableCollection<Skill> skill;
        public ObservableCollection<Skill> Skill
        {
            get { return skill; }
            set
            {
                if (Equals(skill, value))
                    return;
                skill = value;
                OnPropertyChanged("Skill");
            }
        }

        Skill selectedSkill;
        public Skill SelectedSkill
        {
            get { return selectedSkill; }
            set
            {
                if (Equals(selectedSkill, value))
                    return;
                this.SetProperty(ref selectedSkill, value);
                SelectedSkillChanged();
            }
        }

        /// <summary>
        /// The setter also notifies SelectedLevel, because SelectedLevel reads through the current
        /// SkillLink.
        /// </summary>
        SkillLink link;
        public SkillLink SkillLink
        {
            get { return link; }
            set
            {
                if (Equals(link, value))
                    return;
                this.SetProperty(ref link, value);
                OnPropertyChanged("SelectedLevel");
            }
        }

        ObservableCollection<string> skillLevel;
        public ObservableCollection<string> SkillLevel
        {
            get { return skillLevel; }
            set
            {
                if (Equals(skillLevel, value))
                    return;
                skillLevel = value;
                OnPropertyChanged("SkillLevel");
            }
        }

        public string SelectedLevel
        {
            // Returns null while no SkillLink exists. The setter writes into SkillLink, so it
            // needs one; InitModel always provides one.
            get { return SkillLink?.Level; }
            set
            {
                if (String.Equals(SelectedLevel, value, StringComparison.Ordinal))
                    return;
                SkillLink.Level = value;
                OnPropertyChanged("SelectedLevel");
            }
        }

        /// <summary>
        /// True when InitModel found an existing skill link for the item. StoreLink then removes it
        /// if it was emptied, instead of adding a new one.
        /// </summary>
        bool hasSkillLink;

        Filecabinet logo;
        /// <summary>
        /// Gets or sets the picture of the service.
        /// </summary>
        public Filecabinet Logo
        {
            get { return logo; }
            set
            {
                if (Equals(logo, value))
                    return;
                logo = value;
                // Image is derived from Logo and DisplayLogo, so both setters raise it as well.
                OnPropertyChanged("Image");
                OnPropertyChanged("Logo");
            }
        }

        bool displayLogo;
        public bool DisplayLogo
        {
            get { return displayLogo; }
            set
            {
                if (displayLogo == value)
                    return;
                displayLogo = value;
                OnPropertyChanged("Image");
                OnPropertyChanged("DisplayLogo");
            }
        }

        string noImageText;
        public string NoImageText
        {
            get { return noImageText; }
            set
            {
                if (String.Equals(noImageText, value, StringComparison.Ordinal))
                    return;
                noImageText = value;
                OnPropertyChanged("NoImageText");
            }
        }

        string logoLabel;
        public string LogoLabel
        {
            get { return logoLabel; }
            set
            {
                if (String.Equals(logoLabel, value, StringComparison.Ordinal))
                    return;
                logoLabel = value;
                OnPropertyChanged("LogoLabel");
            }
        }

        Microsoft.Practices.Prism.Commands.DelegateCommand uploadImageCommand;
        public Microsoft.Practices.Prism.Commands.DelegateCommand UploadImageCommand
        {
            get { return uploadImageCommand; }
            set
            {
                if (Equals(uploadImageCommand, value))
                    return;
                uploadImageCommand = value;
                OnPropertyChanged("UploadImageCommand");
            }
        }

        Microsoft.Practices.Prism.Commands.DelegateCommand downloadImageCommand;
        public Microsoft.Practices.Prism.Commands.DelegateCommand DownloadImageCommand
        {
            get { return downloadImageCommand; }
            set
            {
                if (Equals(downloadImageCommand, value))
                    return;
                downloadImageCommand = value;
                OnPropertyChanged("DownloadImageCommand");
            }
        }

        Microsoft.Practices.Prism.Commands.DelegateCommand removeImageCommand;
        public Microsoft.Practices.Prism.Commands.DelegateCommand RemoveImageCommand
        {
            get { return removeImageCommand; }
            set
            {
                if (Equals(removeImageCommand, value))
                    return;
                removeImageCommand = value;
                OnPropertyChanged("RemoveImageCommand");
            }
        }

        string invalidNameToolTipMessage;
        /// <summary>
        /// Gets or sets InvalidNameToolTipMessage
        /// </summary>
        public string InvalidNameToolTipMessage
        {
            get { return invalidNameToolTipMessage; }
            set
            {
                if (String.Equals(invalidNameToolTipMessage, value, StringComparison.Ordinal))
                    return;
                invalidNameToolTipMessage = value;
                OnPropertyChanged("InvalidNameToolTipMessage");
            }
        }

        string invalidCodeToolTipMessage;
        /// <summary>
        /// Gets or sets InvalidCodeToolTipMessage
        /// </summary>
        public string InvalidCodeToolTipMessage
        {
            get { return invalidCodeToolTipMessage; }
            set
            {
                if (String.Equals(invalidCodeToolTipMessage, value, StringComparison.Ordinal))
                    return;
                invalidCodeToolTipMessage = value;
                OnPropertyChanged("InvalidCodeToolTipMessage");
            }
        }


        /// <summary>
        /// Cascades into SelectedTagTypeChanged, which reloads Tags and, after the first call,
        /// clears the tag link.
        /// </summary>
        TagType selectedTagType;
        public TagType SelectedTagType
        {
            get { return selectedTagType; }
            set
            {
                if (Equals(selectedTagType, value))
                    return;
                this.SetProperty(ref selectedTagType, value);
                SelectedTagTypeChanged();
            }
        }

        ObservableCollection<TagType> tagTypes;
        public ObservableCollection<TagType> TagTypes
        {
            get { return tagTypes; }
            set
            {
                if (Equals(tagTypes, value))
                    return;
                tagTypes = value;
                OnPropertyChanged("TagTypes");
            }
        }

        /// <summary>
        /// A plain list: the view learns of new tags only when the whole list is replaced, as
        /// SelectedTagTypeChanged does.
        /// </summary>
        List<Tag> tags;
        public List<Tag> Tags
        {
            get { return tags; }
            set
            {
                if (Equals(tags, value))
                    return;
                tags = value;
                OnPropertyChanged("Tags");
            }
        }

        Tag selectedTag;
        public Tag SelectedTag
        {
            get { return selectedTag; }
            set
            {
                if (Equals(selectedTag, value))
                    return;
                this.SetProperty(ref selectedTag, value);
                SelectedTagChanged();
            }
        }

        /// <summary>
        /// True when InitModel found an existing tag link; StoreTagLink uses it the same way
        /// StoreLink uses hasSkillLink.
        /// </summary>
        bool hasTagLink;
        TagLink taglink;
        public TagLink TagLink
        {
            get { return taglink; }
            set
            {
                if (Equals(taglink, value))
                    return;
                this.SetProperty(ref taglink, value);
                OnPropertyChanged("SelectedTagLevel");
            }
        }

        List<string> tagLevels;
        public List<string> TagLevels
        {
            get { return tagLevels; }
            set
            {
                if (Equals(tagLevels, value))
                    return;
                tagLevels = value;
                OnPropertyChanged("TagLevels");
            }
        }
        public string SelectedTagLevel
        {
            // Unlike SelectedLevel, this has no null check; it relies on InitModel having assigned
            // TagLink on every path.
            get { return TagLink.Level; }
            set
            {
                if (String.Equals(SelectedTagLevel, value, StringComparison.Ordinal))
                    return;
                TagLink.Level = value;
                OnPropertyChanged("SelectedTagLevel");
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Method to initialize view model.
        /// </summary>
        public override void InitModel()
        {
            // Stays false unless SaveChanges runs.
            DialogResult = false;
            IsDetail = true;

            NoImageText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoImageText");
            LogoLabel = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Picture");

            // EditObject comes from one of three sources. Add creates an active item in the
            // Service category, loading Category before GetCategory is called. An EditObjectId of
            // 0 means the item arrives in Parameters[0]. Any other id loads the item, and Single
            // throws unless exactly one row matches.
            if (DataAction == DataAction.Add)
            {
                DbContext.Category.Load();
                category = CategoryEnums.GetCategory(CategoryTypeEnum.Item, (int)CategoryItem.Service);
                EditObject = new Item { CategoryId = category.Id, IsActive = true };
            }
            else if (EditObjectId == 0) //called by a company
            {
                // Parameters[0] must be a ServiceForCompany, otherwise item is null and the next
                // line throws. Its Item may be unsaved, so EditObjectId can stay 0 here.
                ServiceForCompany item = Parameters[0] as ServiceForCompany;
                EditObject = item.Item;
                EditObjectId = EditObject.Id;
            }
            else
            {
                EditObject = DbContext.Item.Single(x => x.Id == EditObjectId);
            }


            // LoadLogo and StoreLogo key the picture by ResourceGuid, so it must exist before
            // LoadLogo runs.
            if (!EditObject.ResourceGuid.HasValue)
            {
                EditObject.ResourceGuid = Guid.NewGuid();
            }

            DbContext.Item.Load();

            SetHeaderText();

            LoadLogo();

            DbContext.SkillType.Load();
            SkillType = DbContext.SkillType.Local;

            DbContext.TagType.Load();
            TagTypes = DbContext.TagType.Local;    

            // Read on every path, so Parameters needs at least two entries even for Add. A
            // non-null value must be a boxed int; it is the skill whose link should be edited.
            var skillId =  Parameters[1] != null ? (int?)Parameters[1] : null;

            // A new item gets fresh links carrying its UniqueIdentifier. Both has-flags stay
            // false, so StoreLink and StoreTagLink add the links once they are filled in.
            if (DataAction == DataAction.Add)
            {   //new item
                SkillLink = new SkillLink { ItemId = EditObject.Id, LinkItem = EditObject, UniqueIdentifier = EditObject.UniqueIdentifier };
                TagLink = new TagLink { ItemId = EditObject.Id, Item = EditObject, UniqueIdentifier = EditObject.UniqueIdentifier };
            }
            else
            {
                DbContext.SkillLink.Where(x => x.ItemId.HasValue && x.ItemId.Value == EditObjectId).Load();

                DbContext.TagLink.Where(x => x.ItemId.HasValue && x.ItemId.Value == EditObjectId).Load();

                // An unsaved item has Id 0, which it can share with other unsaved items. So the
                // match also needs the skill id and UniqueIdentifier, and it searches Local, which
                // includes links added but not yet saved. SingleOrDefault throws if several links
                // match.
                if (EditObject.Id == 0)
                {
                    SkillLink = DbContext.SkillLink.Local.SingleOrDefault(x => x.ItemId.HasValue && x.ItemId.Value == EditObjectId && x.SkillId == skillId && x.UniqueIdentifier.Equals(EditObject.UniqueIdentifier));
                }
                else if (skillId != null)
                {
                    SkillLink = DbContext.SkillLink.Local.SingleOrDefault(x => x.ItemId.HasValue && x.ItemId.Value == EditObjectId && x.SkillId == skillId);
                }

                // When a link is found, the type is set before the skill: the type fills the Skill
                // list, then the skill fills SkillLevel. Both are first calls, so the restored
                // link keeps its skill and level.
                if (SkillLink == null)
                {
                    SkillLink = new SkillLink { ItemId = EditObject.Id, LinkItem = EditObject, UniqueIdentifier = EditObject.UniqueIdentifier };
                }
                else
                {
                    hasSkillLink = true;
                    SelectedSkillType = DbContext.SkillType.Local.SingleOrDefault(x => x.Id == SkillLink.Skill.TypeId);
                    SelectedSkill = SkillLink.Skill;
                }

                // For a saved item any tag link of that item is taken, so SingleOrDefault throws
                // if the item has more than one.
                if (EditObject.Id == 0)
                {
                    TagLink = DbContext.TagLink.Local.SingleOrDefault(x => x.ItemId.HasValue && x.ItemId.Value == EditObjectId && x.UniqueIdentifier.Equals(EditObject.UniqueIdentifier));
                }
                else
                {
                    TagLink = DbContext.TagLink.Local.SingleOrDefault(x => x.ItemId.HasValue && x.ItemId.Value == EditObjectId);
                }

                if (TagLink == null)
                {
                    // Like the skill link, this new tag link gets the item's UniqueIdentifier.
                    TagLink = new TagLink { ItemId = EditObject.Id, Item = EditObject, UniqueIdentifier = EditObject.UniqueIdentifier };
                }
                else
                {
                    hasTagLink = true;
                    // Queries the database instead of Local. For a type already tracked, the
                    // context returns the same instance that is in TagTypes, so the selection
                    // matches the list.
                    SelectedTagType = DbContext.TagType.SingleOrDefault(x => x.Id == TagLink.Tag.TypeId);
                    SelectedTag = TagLink.Tag;
                }
            }
        }

        /// <summary>
        /// Check for mandatory data for this view model.
        /// </summary>
        public override void CheckForMandatoryData()
        {
            // Reading VatRates loads the rates first, so this check reflects the database as well
            // as pending additions.
            if (!VatRates.Any())
            {
                NotificationMessages.Add(vatRatesRequiredNotificationMessage);
            }
        }

        /// <summary>
        /// Save changes to database.
        /// </summary>
        public override void SaveChanges()
        {
            // Only registers changes in the context. Edit and View rely on change tracking of
            // EditObject, and Add or Delete are registered explicitly. The store methods run
            // afterwards because each one reads DataAction.
            DialogResult = true;
            switch (DataAction)
            {
                case DataAction.Add:
                    DbContext.Item.Add(EditObject);
                    break;

                case DataAction.Delete:
                    DbContext.Item.Remove(EditObject);
                    break;
            }
            StoreLogo();
            StoreLink();
            StoreTagLink();

            SetReturnValue();
        }

        protected override bool IsModelValid()
        {
            // Validates EditObject's entity rules only; the links and the picture are not checked
            // here.
            return DbContext.Entry(EditObject).GetValidationResult().IsValid;
        }

        private void SetReturnValue()
        {
            // A delete leaves ReturnValue as it was.
            if (DataAction == DataAction.Delete)
            {
                return;
            }

            // Skill details are returned only when a skill is chosen and the level is not blank.
            // Otherwise only the item's own data is returned, with SkillId, SkillName and Level
            // left unset.
            if (SkillLink.Skill != null && !string.IsNullOrWhiteSpace(SkillLink.Level))
            {
                ReturnValue = new ServiceForCompany
                {
                    Item = EditObject,
                    CanEdit = 1,
                    Code = EditObject.Code,
                    Name = EditObject.Name,
                    SkillId = SkillLink.SkillId,
                    SkillName = SkillLink.Skill.Name,
                    Level = SkillLink.Level,
                    CompanyServiceId = 0,
                    ItemId = EditObject.Id
                };
            }
            else
            {
                ReturnValue = new ServiceForCompany
                {
                    Item = EditObject,
                    CanEdit = 1,
                    Code = EditObject.Code,
                    Name = EditObject.Name,
                    CompanyServiceId = 0,
                    ItemId = EditObject.Id
                };
            }
        }

        private void SetHeaderText()
        {
            HeaderText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ServiceForm");
            // E.g. an item named "Massage" gives "<localized title> - Massage"; a null EditObject
            // or name leaves nothing after the dash.
            HeaderText = string.Format("{0} - {1}", HeaderText, EditObject?.Name);
        }

        private void StoreLogo()
        {
            // No picture was loaded or uploaded, so there is nothing to add or remove.
            if (Logo == null) return;

            // A first picture for the item adds both the file and a usage row pointing at it under
            // table name "Item". If the picture was hidden before saving, the next block removes
            // them again. In EF, removing an entity that was just added detaches it, so nothing is
            // written.
            if (DataAction != DataAction.Delete && fileCabinetUsage == null)
            {
                fileCabinetUsage = new FilecabinetUsage
                {
                    TableGuid = EditObject.ResourceGuid,
                    TableName = "Item",
                    ResourceId = Logo.Id,
                    Resource = Logo
                };

                DbContext.FileCabinet.Add(Logo);
                DbContext.FilecabinetUsage.Add(fileCabinetUsage);
            }

            // Deleting the item, or hiding its picture, removes the usage row and the file. A
            // replaced picture keeps the same tracked Logo, so it is updated in place.
            if (DataAction == DataAction.Delete || !DisplayLogo)
            {
                if (fileCabinetUsage != null)
                {
                    DbContext.FilecabinetUsage.Remove(fileCabinetUsage);
                    DbContext.FileCabinet.Remove(Logo);
                }
            }
        }

        private void LoadLogo()
        {
            // The table name match is case-insensitive, so the "Item" written by StoreLogo is
            // found. SingleOrDefault throws if the item has more than one usage row.
            DbContext.FilecabinetUsage.Where(x => x.TableGuid == EditObject.ResourceGuid && String.Compare("item", x.TableName, true) == 0).Load();
            fileCabinetUsage = DbContext.FilecabinetUsage.Local.SingleOrDefault(x => x.TableGuid == EditObject.ResourceGuid && String.Compare("item", x.TableName, true) == 0);

            if (fileCabinetUsage == null)
            {
                return;
            }

            DbContext.FileCabinet.Where(x => x.Id == fileCabinetUsage.ResourceId).Load();

            Logo = DbContext.FileCabinet.Local.SingleOrDefault(x => x.Id == fileCabinetUsage.ResourceId);

            // The picture is shown only if the referenced file row exists.
            DisplayLogo = Logo != null;
        }

        private void OnRemoveImageCommand()
        {
            // Only hides the picture; Logo stays set so StoreLogo deletes it on save, and a later
            // upload refills the same object.
            DisplayLogo = false;
            OnPropertyChanged(() => Image);
        }

        private void OnDownloadImageCommand()
        {
            if (Logo == null || !DisplayLogo)
            {
                return;
            }
            // Suggests the original file name and asks before overwriting; cancelling writes
            // nothing.
            SaveFileDialog sf = new SaveFileDialog();
            sf.FileName = Logo.OriginalFileName;
            sf.OverwritePrompt = true;
            sf.CreatePrompt = false;

            System.Windows.Forms.DialogResult result = sf.ShowDialog();
            if (result != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            using (Stream stream = sf.OpenFile())
            {
                // Writes the stored bytes unchanged, so the saved file is the same as the uploaded
                // one.
                stream.Write(Logo.FileContent, 0, Logo.FileContent.Length);
            }
        }

        private void OnUploadImageCommand()
        {
            OpenFileDialog dg = new OpenFileDialog();
            dg.Multiselect = false;

            dg.Filter = "Image Files(*.bmp;*.ico;*.jpg;*.png;*.wdp;*.tiff;)|*.bmp;*.ico;*.jpg;*.png;*.wdp;*.tiff;";

            System.Windows.Forms.DialogResult result = dg.ShowDialog();

            // CheckFileExists keeps the OpenFileDialog default of true, so a cancelled dialog
            // returns here.
            if ((result != System.Windows.Forms.DialogResult.OK) && dg.CheckFileExists == true)
            {
                return;
            }
            // MimeMapping derives the type from the file name's extension, not from the file's
            // contents.
            string mimetype = MimeMapping.GetMimeMapping(dg.FileName);

            // An existing Logo is reused so a replaced picture updates the same tracked file row;
            // a new one is added by StoreLogo.
            if (Logo == null)
            {
                Logo = new Filecabinet();
            }
            Logo.OriginalFileName = Path.GetFileName(dg.FileName);
            Logo.FileContent = File.ReadAllBytes(dg.FileName);
            Logo.MimeFileType = mimetype;
            DisplayLogo = true;

            OnPropertyChanged(() => Image);
        }

        private void SelectedSkillTypeChanged()
        {
            if (!firstCallSelectedSkillType) //no skill selection changed just now by user
            {
                // After the first call, a new type invalidates the chosen skill. The link is
                // emptied, and setting SelectedSkill to null also clears SkillLevel through
                // SelectedSkillChanged.
                if (SkillLink != null)
                {
                    SkillLink.Skill = null;
                    SkillLink.SkillId = 0;
                    SkillLink.Level = null;
                }
                SelectedSkill = null;
                SelectedLevel = null;
            }

            // Clearing the type empties both lists and leaves the first-call flag as it is.
            if (SelectedSkillType == null) 
            {
                Skill = null;
                SkillLevel = null;
                return;
            }

            // Skills are queried afresh for each type and wrapped in a new collection, so the view
            // gets a new Skill list.
            var skills = DbContext.Skill.Where(x => x.TypeId == SelectedSkillType.Id).ToList();

            Skill = new ObservableCollection<Skill>(skills);
            firstCallSelectedSkillType = false;
        }

        private void SelectedSkillChanged()
        {
            // After the first call, a new skill resets the link's level and id. The id is set
            // again below when a skill is chosen.
            if (!firstCallSelectedSkill && SkillLink != null) //no skill selection changed just now by user
            {
                SkillLink.Level = null;
                SkillLink.Skill = SelectedSkill;
                SkillLink.SkillId = 0;
            }

            if (SelectedSkill == null) //a type has been selected but not a skill` 
            {
                SkillLevel = null;
                return;
            }

            // Links the chosen skill by both reference and Id; StoreLink and SetReturnValue read
            // SkillLink.Skill, and the return value also takes SkillId.
            if (SkillLink != null)
            {
                SkillLink.SkillId = SelectedSkill.Id;
                SkillLink.Skill = SelectedSkill;
            }
            if (selectedSkill != null && !string.IsNullOrWhiteSpace(selectedSkill.Levels))
            {
                // Levels is a comma list; "1,2,,3" gives "1", "2" and "3". When Levels is empty,
                // SkillLevel offers no levels.
                SkillLevel = new ObservableCollection<string>(selectedSkill.Levels.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            }
            else
            {
                SkillLevel = new ObservableCollection<string>();
            }
            // Refreshes the shown level: cleared after a change, or the restored level on the
            // first call.
            OnPropertyChanged(() => SelectedLevel);
            firstCallSelectedSkill = false;
        }

        /// <summary>
        /// Store link between the service and a Skill in a database.
        /// </summary>
        private void StoreLink()
        {
            if (SkillLink == null) return;

            // An existing link emptied by the user (no skill or no level) is removed, but only
            // while the context still tracks a link with the same Id. An existing link that is
            // still complete is saved through change tracking.
            if (hasSkillLink)
            {
                if (SkillLink.Skill == null || string.IsNullOrEmpty(SkillLink.Level))
                {
                    var item = DbContext.SkillLink.Local.FirstOrDefault(x => x.Id == SkillLink.Id);
                    if (item != null)
                    {
                        DbContext.SkillLink.Remove(SkillLink);
                    }
                }
            }

            // A new link is added only when both a skill and a level are set; a skill without a
            // level is not stored.
            if (!hasSkillLink && SkillLink.Skill != null && !string.IsNullOrEmpty(SkillLink.Level))
            {
                DbContext.SkillLink.Add(SkillLink);
            }
        }

        private void SelectedTagTypeChanged()
        {
            // Works like SelectedSkillTypeChanged, but does not check TagLink for null; the
            // setters reached from here also write into TagLink.
            if (!firstCallSelectedTagType) //no skill selection changed just now by user
            {
                TagLink.Tag = null;
                TagLink.TagId = 0;
                TagLink.Level = null;
                SelectedTag = null;
                SelectedTagLevel = null;
            }

            if (SelectedTagType == null)
            {
                Tags = null;
                TagLevels = null;
                return;
            }

            // Loads the tags of the chosen type into a new list, which replaces Tags and notifies
            // the view.
            Tags = DbContext.Tag.Where(x => x.TypeId == SelectedTagType.Id).ToList();
            firstCallSelectedTagType = false;
        }

        private void SelectedTagChanged()
        {
            // After the first call, a new tag resets the link's level and id; the id is restored
            // below when a tag is chosen.
            if (!firstCallSelectedTag) //no skill selection changed just now by user
            {
                TagLink.Level = null;
                TagLink.Tag = SelectedTag;
                TagLink.TagId = 0;
            }

            if (SelectedTag == null) //a type has been selected but not a skill` 
            {
                TagLevels = null;
                return;
            }

            TagLink.TagId = SelectedTag.Id;
            TagLink.Tag = SelectedTag;
            // Levels is split at commas with empty parts dropped, e.g. "A,,B" gives "A" and "B"; a
            // blank value gives an empty list.
            TagLevels = string.IsNullOrWhiteSpace(TagLink.Tag.Levels) ? new List<string>() : new List<string>(TagLink.Tag.Levels.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            OnPropertyChanged(() => SelectedTagLevel);
            firstCallSelectedTag = false;
        }

        /// <summary>
        /// Store link between the service and a Tag in a database.
        /// </summary>
        private void StoreTagLink()
        {
            // Mirrors StoreLink. An existing tag link without tag or level is removed, here
            // without first looking it up in Local. A new link is added only with both a tag and a
            // level set.
            if (hasTagLink)
            {
                if (TagLink.Tag == null || string.IsNullOrEmpty(TagLink.Level))
                {
                    DbContext.TagLink.Remove(TagLink);
                }
            }

            if (!hasTagLink && TagLink.Tag != null && !string.IsNullOrEmpty(TagLink.Level))
            {
                DbContext.TagLink.Add(TagLink);
            }
        }


        #endregion methods
    }
}
