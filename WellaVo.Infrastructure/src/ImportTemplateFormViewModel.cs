/*
 * Creates, edits or deletes an import template, which maps each import constant to a 1-based
 * spreadsheet column. InitModel loads the constants for the template type in Parameters[0], then
 * either creates a new template or loads the stored one with its links, and wraps every constant
 * together with its link in a view model. Users set column numbers manually, by auto-matching
 * header names, or by clearing them all. SaveChanges turns those numbers into added or removed
 * link rows, saves, and raises the static OnTemplateCreate event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Commands;
using System.Windows;
using WellaVo.Infrastructure.MessageService;
using System.Windows.Controls;
using Telerik.Windows.Controls.ScheduleView;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Telerik.Windows.Documents.Spreadsheet.Model.Formatting;
using Telerik.Windows.Documents.Spreadsheet.Model.Shapes;
using Telerik.Windows.Documents.Spreadsheet.Utilities;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using DocuWare.Platform.ServerClient;
using WellaVo.Data.DatabaseUtilities;
using WellaVo.Infrastructure.ResourceLoader;
using Newtonsoft.Json;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;
using WellaVo.Infrastructure.Converters;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// NonShared gives every dialog its own instance and EditObject.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class ImportTemplateFormViewModel : ImportTemplateBase
    {
        #region consstructor

        private int templateTypeId;
        private string importData = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ImportData");
        private string importPromptMessage =
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ImportPromptMessage");

        private string wrongFormulaMessage =
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:WrongFormulaMessage");

        private string warningImportCompanyMessage =
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:WarningImportCompanyMessage");

        public ImportTemplateFormViewModel()
        {
            FormHeaderText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ImportTemplate");

            ExcelColumnContantLinks = new ObservableCollection<ExcelImportLinkVM>();

            FileOpenCommand = new DelegateCommand(OnFileOpenCommand);

            OnPropertyChanged("FormHeaderText");
            Separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        }
        #endregion

        #region Events

        /// <summary>
        /// Static, so subscribers hear about saves and deletes from every instance; it is raised
        /// after each of them.
        /// </summary>
        public static event EventHandler OnTemplateCreate;

        #endregion

        #region Properties

        private string he;

        public string He
        {
            get => he;
            set
            {
                if (string.Equals(he, value, StringComparison.Ordinal)) return;
                he = value;
                OnPropertyChanged("He");
            }
        }

        public int HeaderRowIndex
        {
            // Reads and writes the template directly, so no separate field can drift from
            // EditObject.
            get => EditObject.HeaderRowIndex;
            set
            {
                if (HeaderRowIndex == value)
                    return;
                EditObject.HeaderRowIndex = value;
                OnPropertyChanged(() => HeaderRowIndex);

                // Keeps data rows below the header. For example, header 3 with data start 2 sets
                // the minimum to 4 and moves data start to 4, while a data start of 6 stays
                // unchanged.
                UpdateMinDataStartRowIndex(EditObject.HeaderRowIndex);
                OnPropertyChanged("HeaderRowIndex");
            }
        }


        public override bool HasHeaders
        {
            get => EditObject.HasHeaders;
        }

        private int minDataStartRowIndex;

        public int MinDataStartRowIndex
        {
            get => minDataStartRowIndex;
            set
            {
                if (minDataStartRowIndex == value) return;
                minDataStartRowIndex = value;
                OnPropertyChanged("MinDataStartRowIndex");
            }
        }

        private void UpdateMinDataStartRowIndex(int value)
        {
            MinDataStartRowIndex = value + 1;
            if (MinDataStartRowIndex > EditObject.DataStartRowIndex)
            {
                EditObject.DataStartRowIndex = MinDataStartRowIndex;
            }
        }

        #endregion

        #region IImportTemplateBase
        public override void InitModel()
        {
            // Parameters[0] must be a boxed int or the cast throws.
            templateTypeId = (int)Parameters[0];

            //load template types
            TemplateTypes = EnumConstants.TemplateTypes;

            // load dictionaries
            DbContext.ExcelImportMappingConstant.Where(x => x.TypeId == templateTypeId).Load();
            AllConstantRows = DbContext.ExcelImportMappingConstant.Local;

            ImportProcessingCompany.GetPropertyInfoByTemplateType(templateTypeId, AllConstantRows);

            // load from database and bind it to dlog fields
            if (DataAction == DataAction.Add)
            {
                // New templates start with both the header and the first data row at row 1.
                EditObject = new ExcelImportTemplate
                {
                    TemplateTypeId = templateTypeId,
                    CreatedDate = DateTime.Now,
                    HeaderRowIndex = 1,
                    DataStartRowIndex = 1
                };
            }
            else
            {
                EditObject = DbContext.ExcelImportTemplate.SingleOrDefault(x => x.Id == EditObjectId);
                // From here on the field follows the stored template, defaulting to 0 when it has
                // no type. The constants above were already loaded with the parameter's type id.
                templateTypeId = EditObject.TemplateTypeId.GetValueOrDefault();
                if (EditObject.Id > 0)
                {
                    // Only saved templates can have links in the database, so new ones skip this
                    // query.
                    DbContext.ExcelImportLink.Where(x => x.ImportTemplateId == EditObject.Id).Load();
                }
            }

            var rowIndex = 1;
            foreach (var constantRow in AllConstantRows)
            {
                // Tracked links are matched by constant id alone. A constant without a link gets
                // an unsaved one with ColumnIndex 0, meaning unmapped, and rows are numbered from
                // 1.
                var transLink = DbContext.ExcelImportLink.Local.FirstOrDefault(x => x.TemplateConstantColumnId == constantRow.Id);
                if(transLink==null)
                {
                    transLink = new ExcelImportLink { ColumnIndex = 0, ImportTemplateId = EditObjectId, TemplateConstantColumnId = constantRow.Id };
                }

                ExcelImportLinkVM newVm = new ExcelImportLinkVM(constantRow, transLink)
                {
                    RowIndex = rowIndex++,
                    Headers = Headers
                };
                newVm.Headers.CollectionChanged += newVm.Headers_CollectionChanged;
                ExcelColumnContantLinks.Add(newVm);
            }
        }

        protected override void ClearColumns()
        {
            // Setting 0 marks every constant as unmapped, so the next save removes their stored
            // links.
            foreach (var excelColumnLink in ExcelColumnContantLinks)
            {
                excelColumnLink.ColumnIndex = 0;
            }
        }

        public override void SaveChanges()
        {

            if (DataAction == DataAction.Delete)
            {
                // Only saved links are removed here. Unsaved links were never added to the
                // context, so there is nothing to remove for them.
                foreach (var excelColumnLink in ExcelColumnContantLinks)
                {
                    // Stored links are removed before the template itself, then base.SaveChanges
                    // persists both removals.
                    if (excelColumnLink.DbLink.Id > 0)
                        DbContext.ExcelImportLink.Remove(excelColumnLink.DbLink);
                }
                DbContext.ExcelImportTemplate.Remove(EditObject);
                base.SaveChanges();
                OnTemplateCreate.Invoke(this, EventArgs.Empty);
                return;
            }

            if (DataAction == DataAction.Add)
            {
                DbContext.ExcelImportTemplate.Add(EditObject);
            }

            // A new link with a column above 0 is added, and a stored link set to 0 is removed.
            // Stored links keep other column edits through change tracking, and new links at 0 are
            // never stored.
            foreach (var excelColumnLink in ExcelColumnContantLinks)
            {
                if (excelColumnLink.DbLink.Id == 0 && excelColumnLink.DbLink.ColumnIndex > 0)
                    DbContext.ExcelImportLink.Add(excelColumnLink.DbLink);
                else if (excelColumnLink.DbLink.Id > 0 && excelColumnLink.DbLink.ColumnIndex == 0)
                {
                    DbContext.ExcelImportLink.Remove(excelColumnLink.DbLink);
                }
            }

            base.SaveChanges();
            OnTemplateCreate.Invoke(this, EventArgs.Empty);
        }

        protected override void AutoMatchColumns()
        {
            // Without headers the method returns early when there are no links or no header names;
            // with headers it always runs the loop.
            if (!HasHeaders)
            {
                if (ExcelColumnContantLinks == null || ExcelColumnContantLinks.Count == 0 || Headers.Count == 0)
                    return;
            }

            foreach (var column in ExcelColumnContantLinks)
            {
                // Matching is case-insensitive against either ConstantName or DisplayName, and the
                // first header that matches wins.
                var head = Headers.FirstOrDefault(x => String.Compare(column.Constant.ConstantName, x, true) == 0
                    || String.Compare(column.Constant.DisplayName, x, true) == 0);

                if (head != null && column.ColumnIndex==0)
                {
                        // Converts to a 1-based column, so a header at list position 2 becomes
                        // column 3. Columns already set are left untouched.
                        column.ColumnIndex = Headers.IndexOf(head) + 1;
                }
            }
        }

        protected override void SaveCommandExecute()
        {
            // Invalid input stops before saving, and a failed save keeps the window open.
            if (!IsModelValid())
                return;
            SaveChanges();

            if (HasError) return;

            CallCloseWindow();
        }
        #endregion
    }
}
