/*
 * Shows every tag type in a list that stays bound and opens the tag-type form to add, edit or
 * delete one. LoadData fills the list from the database and keeps the current selection by Id.
 * Each command shows a modal FormController dialog, then calls LoadViewModel, then selects a row
 * by Id. Edit and Delete are enabled only while a tag type is selected, and Add always is.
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
    public class TagTypePaneViewModel : PaneViewModelBase {
        TagType          selectedTagType;
        ObservableCollection<TagType> tagTypes;

        public TagTypePaneViewModel() {
            // Add has no can-execute check, because a new tag type depends on no selection.
            AddCommand            = new DelegateCommand(OnAddCommand);
            EditCommand           = new DelegateCommand(OnEditCommand,           () => SelectedTagType != null);
            DeleteCommand         = new DelegateCommand(OnDeleteCommand,         () => SelectedTagType != null);
        }

        public ObservableCollection<TagType> TagTypes {
            get { return tagTypes; }
            set {
                // Setting the same collection again does nothing and raises no change.
                if (Equals(TagTypes, value)) return;
                SetProperty(ref tagTypes, value);
            }
        }
        public TagType SelectedTagType {
            get { return selectedTagType; }
            set {
                if (Equals(selectedTagType, value)) return;
                SetProperty(ref selectedTagType, value);
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>The selected row, under the name the Report button fills the report's variables from.</summary>
        public TagType SelectedItem => SelectedTagType;

        protected override void LoadData(WellaVoDbContext db) {
            // The collection is created on the first load only. Later loads hand the same instance
            // to MergeLeftToRight, so a bound view keeps its source.
            if (TagTypes == null)
                TagTypes = new ObservableCollection<TagType>();
            // The selected Id is saved before loading. 0 means nothing was selected, and then no
            // reselection is tried.
            int id = SelectedTagType == null ? 0 : SelectedTagType.Id;
            db.TagType.Load();
            MergeLeftToRight(db.TagType.Local, TagTypes);
            if (id > 0 && TagTypes != null)
                SelectedTagType = TagTypes.SingleOrDefault(x => x.Id == id);
        }
        public override void ResetViewModel() {
            // The selection is cleared before the list is emptied, which also disables Edit and
            // Delete.
            SelectedTagType = null;
            TagTypes.Clear();
        }

        void SelectRow(int id) {
            SelectedTagType = TagTypes.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        void OnAddCommand() {
            // The previous selection is restored after adding, not the new row. With nothing
            // selected before, no row is selected.
            var tagType = SelectedTagType;
            new FormController<TagType, TagTypeForm>(0, DataAction.Create, null).ShowDialog();
            LoadViewModel();
            if(tagType != null) SelectRow(tagType.Id);
        }
        [CommandSecurity]
        void OnEditCommand() {
            if(SelectedTagType == null) return;
            var id = SelectedTagType.Id;
            new FormController<TagType, TagTypeForm>(SelectedTagType.Id, DataAction.Update, null).ShowDialog();
            LoadViewModel();
            SelectRow(id);
        }
        [CommandSecurity]
        void OnDeleteCommand() {
            if(SelectedTagType == null) return;
            var id = SelectedTagType.Id;
            // After a delete the Id is usually no longer in TagTypes, so SelectRow clears the
            // selection.
            new FormController<TagType, TagTypeForm>(SelectedTagType.Id, DataAction.Delete, null).ShowDialog();
            LoadViewModel();
            SelectRow(id);
        }
    }
}
