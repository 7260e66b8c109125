/*
 * Lists the tags that belong to a selected tag type and opens the tag form to add, edit or delete
 * one. Picking a tag type enables Add and makes the view re-read Tags, which queries that type's
 * tags with a fresh context on every read. Picking a tag enables Edit and Delete. Each command
 * shows a modal FormController dialog, then raises a change for Tags so the list reloads, then
 * selects the same tag again by its Id.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;

using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Administration {
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class TagPaneViewModel : PaneViewModelBase {
        /// <summary>
        /// Backing field for SelectedTagType. The Add command's can-execute check reads it
        /// directly.
        /// </summary>
        TagType selectedTagType;
        Tag selectedTag;
        public TagPaneViewModel() {
            // Add needs a tag type because the new tag is created under SelectedTagType. Edit and
            // Delete need a selected tag.
            AddCommand = new DelegateCommand(OnAddCommand, () => selectedTagType != null);
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedTag != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedTag != null);
        }
        public TagType SelectedTagType {
            get { return selectedTagType; }
            set {
                // An unchanged selection returns early, so Tags is not queried again and Add's
                // state is not re-evaluated.
                if(Equals(selectedTagType, value)) return;
                SetProperty(ref selectedTagType, value);
                // Tags is computed on every read, so this notification is what makes a bound list
                // load the new type's tags.
                OnPropertyChanged(() => Tags);
                ((DelegateCommand)AddCommand).RaiseCanExecuteChanged();
                OnPropertyChanged("Tags");
            }
        }
        public ObservableCollection<TagType> TagTypes {
            get {
                using(var db = new WellaVoDbContext()) {
                    db.TagType.Load();
                    return db.TagType.Local;
                }
            }
        }
        public ObservableCollection<Tag> Tags {
            get {
                // With no tag type selected the getter returns null rather than an empty
                // collection.
                ObservableCollection<Tag> result = null;
                if(SelectedTagType == null)
                    return result;
                using(var db = new WellaVoDbContext()) {
                    // Only rows whose TypeId matches the selected type are loaded into Local. For
                    // example, type Id 3 gives just the tags with TypeId 3.
                    db.Tag.Where(x => x.TypeId == SelectedTagType.Id).Load();
                    result = db.Tag.Local;
                }
                return result;
            }
        }
        public Tag SelectedTag {
            get { return selectedTag; }
            set {
                if(Equals(selectedTag, value)) return;
                SetProperty(ref selectedTag, value);
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>The selected row, under the name the Report button fills the report's variables from.</summary>
        public Tag SelectedItem => SelectedTag;
        void SelectRow(int id) {
            // SingleOrDefault yields null when no row has this Id, for example after a delete, and
            // that clears the selection and disables Edit and Delete.
            SelectedTag = Tags.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        void OnAddCommand() {
            // The current tag is kept before the dialog opens so the same row can be selected
            // again once Tags has reloaded.
            var tag = SelectedTag;
            new FormController<Tag, TagForm>(0, DataAction.Create, null, SelectedTagType).ShowDialog();
            OnPropertyChanged(() => Tags);
            if(tag != null) SelectRow(tag.Id);
        }
        [CommandSecurity]
        void OnEditCommand() {
            if(SelectedTag == null) return;
            var id = SelectedTag.Id;
            // The tag's Id and the current tag type are passed to the form, and after the modal
            // dialog closes the list reloads and the row is selected again by the saved Id.
            new FormController<Tag, TagForm>(SelectedTag.Id, DataAction.Update, null, SelectedTagType).ShowDialog();
            OnPropertyChanged(() => Tags);
            SelectRow(id);
        }
        [CommandSecurity]
        void OnDeleteCommand() {
            if(SelectedTag == null) return;
            var id = SelectedTag.Id;
            new FormController<Tag, TagForm>(SelectedTag.Id, DataAction.Delete, null, SelectedTagType).ShowDialog();
            OnPropertyChanged(() => Tags);
            SelectRow(id);
        }
    }
}
