/*
 * Backs a pane that lists all themes and opens the ThemeForm dialog to add, edit or delete one.
 * The Themes collection is kept across loads: LoadData fills it from the context it is given and
 * then selects the previously chosen theme again by its Id. Each command handler shows the dialog,
 * asks for a reload through LoadViewModel and then selects a row by Id, and changing the selected
 * theme re-evaluates Edit and Delete.
 */
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ThemePaneViewModel : PaneViewModelBase
    {
        private Themes selectedTheme;
        private ObservableCollection<Themes> themes;

        public ThemePaneViewModel()
        {
            // Add has no condition, so it stays enabled with or without a selection.
            AddCommand = new DelegateCommand(OnAddCommand);
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedTheme != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedTheme != null);
        }

        public Themes SelectedTheme
        {
            get => selectedTheme;

            set
            {
                if (Equals(selectedTheme, value))
                {
                    return;
                }

                selectedTheme = value;
                OnPropertyChanged();
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>The selected row, under the name the Report button fills the report's variables from.</summary>
        public Themes SelectedItem => SelectedTheme;
        public ObservableCollection<Themes> Themes
        {
            get => themes;

            set
            {
                if (Equals(themes, value))
                {
                    return;
                }

                themes = value;
                // Raised only when a different collection instance is assigned, which LoadData
                // does only on its first call.
                OnPropertyChanged();
            }
        }

        private void SelectRow(int id)
        {
            // No theme with the Id gives null, which disables Edit and Delete.
            SelectedTheme = Themes.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        private void OnAddCommand()
        {
            var theme = SelectedTheme;

            // Id 0 with DataAction.New makes the form create a new Themes object instead of
            // loading one.
            var formController = new FormController<Themes, ThemeForm>(
                0,
                DataAction.New);

            formController.ShowDialog();

            LoadViewModel();

            if (theme != null)
            {
                SelectRow(theme.Id);
            }
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (SelectedTheme == null)
            {
                return;
            }

            var id = SelectedTheme.Id;

            // Edit makes the form load the theme with this Id from its own context.
            var formController = new FormController<Themes, ThemeForm>(
                SelectedTheme.Id,
                DataAction.Edit);

            formController.ShowDialog();

            LoadViewModel();

            SelectRow(id);
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (SelectedTheme == null)
            {
                return;
            }

            var id = SelectedTheme.Id;

            // Delete makes the form load this theme and remove it when it saves.
            var formController = new FormController<Themes, ThemeForm>(
                SelectedTheme.Id,
                DataAction.Delete);

            formController.ShowDialog();

            LoadViewModel();

            // The reload is queued, so this match still finds the row; if the delete went through,
            // LoadData's own lookup by Id then clears the selection.
            SelectRow(id);
        }

        protected override void LoadData(WellaVoDbContext dbContext)
        {
            if (Themes == null)
            {
                // Created only on the first load, so later loads fill the same bound collection.
                Themes = new ObservableCollection<Themes>();
            }

            // 0 stands for no selection; only a positive Id is looked up again below.
            var seletedId = SelectedTheme?.Id ?? 0;

            dbContext.Themes.Load();

            // The bound collection is passed as the target instead of being replaced, so views
            // bound to Themes keep their reference.
            MergeLeftToRight(dbContext.Themes.Local, Themes);

            if (seletedId > 0 && Themes != null)
            {
                SelectedTheme = Themes.SingleOrDefault(x => x.Id == seletedId);
            }
        }

        public override void ResetViewModel()
        {
            // The selection is cleared first, so Edit and Delete are disabled before the rows are
            // removed.
            SelectedTheme = null;
            Themes.Clear();
        }
    }
}
