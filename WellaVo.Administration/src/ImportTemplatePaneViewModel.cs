/*
 * Lists Excel import templates filtered by a chosen template type and keeps one selected template,
 * with add, edit and delete through modal ImportTemplateForm dialogs. Setting TemplateTypeId
 * enables Add and triggers LoadViewModel. Its LoadData loads the matching templates into the
 * context, merges the context's local set into TemplateList, and reselects the earlier template by
 * Id. Each command passes a template id and the current type to FormController, then reloads and
 * reselects by id. SelectedItem exposes SelectedTemplate under a second name.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ImportTemplatePaneViewModel : PaneViewModelBase
    {
        #region ...Fields...

        private ExcelImportTemplate selectedTemplate;
        /// <summary>
        /// Null means no type is chosen, and Add stays disabled.
        /// </summary>
        private int? templateTypeId;

        #endregion ...Fields...
        #region ...Initialization...

        [ImportingConstructor]
        public ImportTemplatePaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand, () => TemplateTypeId.HasValue);
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedTemplate != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedTemplate != null);
        }

        #endregion ...Initialization...
        #region ...Properties...
        public ExcelImportTemplate SelectedTemplate
        {
            get
            {
                return selectedTemplate;
            }
            set
            {
                if (Equals(selectedTemplate, value))
                {
                    return;
                }
                SetProperty(ref selectedTemplate, value);
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>The selected row, under the name the Report button fills the report's variables from.</summary>
        public ExcelImportTemplate SelectedItem => SelectedTemplate;

        private ObservableCollection<ExcelImportTemplate> templateList;

        public ObservableCollection<ExcelImportTemplate> TemplateList
        {
            get
            {
                return templateList;
            }
            set
            {
                if (Equals(templateList, value))
                {
                    return;
                }
                templateList = value;
                OnPropertyChanged("TemplateList");
            }
        }

        public ObservableCollection<Category> TemplateTypes
        {
            get
            {
                // A new collection is built on every read from EnumConstants.TemplateTypes.
                return new ObservableCollection<Category>(EnumConstants.TemplateTypes);
            }
        }

        public int? TemplateTypeId
        {
            get
            {
                return templateTypeId;
            }
            set
            {
                // Nullable equality treats null == null as equal, so clearing an already-empty
                // type does nothing.
                if (templateTypeId == value)
                {
                    return;
                }
                // Add's CanExecute is refreshed before the reload, and setting the same value
                // skips both.
                SetProperty(ref templateTypeId, value);
                ((DelegateCommand)AddCommand).RaiseCanExecuteChanged();
                LoadViewModel();
            }
        }

        #endregion ...Properties...

        #region ...Methods...

        protected override void LoadData(WellaVoDbContext db)
        {
            if (TemplateList == null)
            {
                TemplateList = new ObservableCollection<ExcelImportTemplate>();
            }
            // 0 stands for "nothing selected".
            var id = SelectedTemplate?.Id ?? 0;
            // With a null type the lifted comparison is false, as it is for 0, so nothing is
            // loaded and TemplateList keeps its current contents.
            if (TemplateTypeId > 0)
            {
                // Load only fills the context's change tracker. Local then holds every
                // ExcelImportTemplate the context tracks, not just this query's rows.
                db.ExcelImportTemplate.Include(x => x.TemplateType).Where(x => x.TemplateTypeId == TemplateTypeId).Load();
                // TemplateList keeps its instance here because its setter is not called.
                MergeLeftToRight(db.ExcelImportTemplate.Local, TemplateList);
            }

            if (id > 0 && TemplateList != null)
            {
                // This becomes null if the template no longer exists after the reload.
                SelectedTemplate = TemplateList.SingleOrDefault(x => x.Id == id);
            }
        }

        private void SelectRow(int id)
        {
            // TemplateList must already exist, which means LoadData has run at least once.
            SelectedTemplate = TemplateList.SingleOrDefault(x => x.Id == id);
        }


        #endregion ...Methods...
        #region ...Command Methods...

        [CommandSecurity]
        private void OnAddCommand()
        {
            var oldItem = selectedTemplate;
            // Create passes id 0, since no record exists yet, together with the current
            // TemplateTypeId.
            new FormController<ExcelImportTemplate, ImportTemplateForm>(0
            , DataAction.Create, null, TemplateTypeId).ShowDialog();
            LoadViewModel();
            if (oldItem != null)
            {
                SelectRow(oldItem.Id);
            }
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            // This guard repeats the CanExecute condition for calls that bypass it.
            if (SelectedTemplate != null)
            {
                // The id is captured before the dialog so the same row can be found after reload.
                var id = SelectedTemplate.Id;
                new FormController<ExcelImportTemplate, ImportTemplateForm>(SelectedTemplate.Id, DataAction.Read, null, TemplateTypeId).ShowDialog();
                LoadViewModel();
                SelectRow(id);
            }
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {

            if (SelectedTemplate != null)
            {

                // After a successful delete SelectRow finds nothing and clears the selection.
                var id = SelectedTemplate.Id;
                new FormController<ExcelImportTemplate, ImportTemplateForm>(SelectedTemplate.Id, DataAction.Delete, null, TemplateTypeId).ShowDialog();
                LoadViewModel();
                SelectRow(id);
            }
        }

        public override void ResetViewModel()
        {
            SelectedTemplate = null;
            // Unlike the domain pane, there is no null check here, so TemplateList must have been
            // created by LoadData.
            TemplateList.Clear();
        }

        #endregion ...Command Methods...
    }
}
