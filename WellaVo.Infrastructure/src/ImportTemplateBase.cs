/*
 * A view-model base for importing a spreadsheet template. The user picks an .xlsx or .csv file in
 * a file dialog. Telerik format providers parse it into a Workbook, and the active worksheet is
 * copied into a preview DataTable whose first column holds the 1-based sheet row number. Header
 * text from the configured header row goes into Headers. Derived classes hook ClearColumns before
 * a load and AutoMatchColumns after FileContent is published, while IsModelValid checks the
 * template name and each column-to-constant link.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Windows.Input;
using WellaVo.Data;
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Commands;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv;
using Telerik.Windows.Documents.Spreadsheet.Model;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
	using System.Collections.ObjectModel;
	using System.Data;

	public abstract class ImportTemplateBase : FormViewModelBase<ExcelImportTemplate>
	{
		/// <summary>
		/// Starts at 16384, the xlsx column limit, and is replaced by the loaded sheet's used
		/// column count in OnFileOpenCommand.
		/// </summary>
		private int maxNumberOfColumns = 16384;
		private Workbook _excelFileContent;

		public Workbook ExcelFileContent
		{
			get => this._excelFileContent;
			set
			{
				if (Equals(this._excelFileContent, value))
				{
					return;
				}

				this._excelFileContent = value;
				this.OnPropertyChanged(nameof(ExcelFileContent));
			}
		}


		private string _formHeaderText;

		public string FormHeaderText
		{
			get => this._formHeaderText;
			set
			{
				if (string.Equals(this._formHeaderText, value, StringComparison.Ordinal))
				{
					return;
				}

				this._formHeaderText = value;
				this.OnPropertyChanged(nameof(FormHeaderText));
			}
		}


		private DataTable _fileContent;

		public DataTable FileContent
		{
			get => this._fileContent;
			set
			{
				if (Equals(this._fileContent, value))
				{
					return;
				}

				this._fileContent = value;
				this.OnPropertyChanged(nameof(FileContent));
			}
		}


		private string _separator;

		public string Separator
		{
			get => this._separator;
			set
			{
				if (string.Equals(this._separator, value, StringComparison.Ordinal))
				{
					return;
				}

				this._separator = value;
				this.OnPropertyChanged(nameof(Separator));
			}
		}

		public int MaxNumberOfColumns
		{
			get => this.maxNumberOfColumns;
			set
			{
				if (this.maxNumberOfColumns == value)
				{
					return;
				}

				this.maxNumberOfColumns = value;
				this.OnPropertyChanged(nameof(MaxNumberOfColumns));
			}
		}

		/// <summary>
		/// Virtual, so an override can differ from EditObject.HasHeaders:
		/// GetHeadersFromWorksheetAndColumnName uses EditObject.HasHeaders for column names but
		/// this property for filling Headers.
		/// </summary>
		public virtual bool HasHeaders => this.EditObject.HasHeaders;

		private ObservableCollection<ExcelImportLinkVM> _excelColumnConstantLinks;

		public ObservableCollection<ExcelImportLinkVM> ExcelColumnContantLinks
		{
			get => this._excelColumnConstantLinks;
			set
			{
				if (Equals(this._excelColumnConstantLinks, value))
				{
					return;
				}

				this._excelColumnConstantLinks = value;
				OnPropertyChanged(nameof(ExcelColumnContantLinks));
			}
		}

		private ObservableCollection<ExcelImportMappingConstant> _allConstantRows;

		public ObservableCollection<ExcelImportMappingConstant> AllConstantRows
		{
			get => this._allConstantRows;
			set
			{
				if (Equals(this._allConstantRows, value))
				{
					return;
				}

				this._allConstantRows = value;
				this.OnPropertyChanged(nameof(AllConstantRows));
			}
		}

		private ObservableCollection<string> _headers = new ObservableCollection<string>();

		public ObservableCollection<string> Headers
		{
			get => this._headers;
			set
			{
				if (Equals(this._headers, value))
				{
					return;
				}

				this._headers = value;
				this.OnPropertyChanged(nameof(Headers));
			}
		}


		private DelegateCommand fileOpenCommand;

		public DelegateCommand FileOpenCommand
		{
			get => this.fileOpenCommand;
			set
			{
				if (object.Equals(this.fileOpenCommand, value))
				{
					return;
				}

				this.fileOpenCommand = value;
				this.OnPropertyChanged(nameof(FileOpenCommand));
			}
		}


		private string _filePath;

		public string FilePath
		{
			get => this._filePath;
			set
			{
				if (string.Equals(this._filePath, value, StringComparison.Ordinal))
				{
					return;
				}

				this._filePath = value;
				this.OnPropertyChanged(nameof(FilePath));
			}
		}


		private ObservableCollection<Category> _templateTypes;

		public ObservableCollection<Category> TemplateTypes
		{
			get => this._templateTypes;
			set
			{
				if (Equals(this._templateTypes, value))
				{
					return;
				}

				this._templateTypes = value;
				this.OnPropertyChanged(nameof(TemplateTypes));
			}
		}


		/// <summary>
		/// Returns false on a blank name, then stops at the first link that fails, so
		/// ExcelColumnContantLinks must be set before this runs.
		/// </summary>
		protected override bool IsModelValid()
		{
			if (string.IsNullOrWhiteSpace(this.EditObject.Name))
			{
				return false;
			}

			foreach (var link in this.ExcelColumnContantLinks)
			{
				// A ColumnIndex below 1 fails a required constant, because mapped column indexes
				// here start at 1.
				if (link.Constant.IsRequired && link.DbLink.ColumnIndex < 1)
				{
					return false;
				}

				// Entity Framework validation of the link entity itself, which covers rules beyond
				// the required-column check above.
				var validationResults =
					this.DbContext.Entry(link.DbLink).GetValidationResult();
				if (!validationResults.IsValid)
				{
					return validationResults.IsValid;
				}
			}

			return true;
		}

		/// <summary>
		/// Adds one DataColumn per used column, named from the header row or numbered "1", "2", ...
		/// so DataTable column j+1 matches sheet column j. The column argument is overwritten each
		/// pass. Because DataTable column names must be unique, duplicate header texts make
		/// Columns.Add throw, and OnFileOpenCommand reports that as an error.
		/// </summary>
		protected virtual void GetHeadersFromWorksheetAndColumnName(Worksheet sheet, DataTable dt, int headerRowIndex, DataColumn column)
		{
			// Clears the previous file's headers so the list reflects only the sheet being loaded.
			this.Headers.Clear();
			for (int j = 0; j < sheet.UsedCellRange.ColumnCount; j++)
			{
				column = new DataColumn();
				if (this.EditObject.HasHeaders)
				{
					column.ColumnName = sheet.Cells[headerRowIndex, j].GetValue().Value.RawValue;
				}
				else
				{
					column.ColumnName = (j + 1).ToString();
				}
				dt.Columns.Add(column);

				if (this.HasHeaders)
				{
					var header = sheet.Cells[headerRowIndex, j].GetValue().Value.RawValue;
					Headers.Add(header);
				}
			}
		}

		protected virtual void AutoMatchColumns()
		{
		}

		protected virtual void ClearColumns()
		{
		}

		protected virtual void OnFileOpenCommand()
		{
			Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
			openFileDialog.Filter = "Excel Worksheets 2007(*.xlsx)|*.xlsx|CSV Files (*.csv)|*.csv";
			// Ensures the formula-error alert appears at most once per opened file.
			var displayWarningMessage = false;
			if (openFileDialog.ShowDialog() == true)
			{
				try
				{
					// Resets derived mappings and drops the old preview before parsing, so bound
					// views do not keep showing the previous file. FilePath is set before the
					// import, so it keeps the new path even if parsing fails.
					this.ClearColumns();
					this.FileContent = null;
					this.FilePath = openFileDialog.FileName;
					var ext = Path.GetExtension(openFileDialog.FileName);
					using (var stream = openFileDialog.OpenFile())
					{
						IWorkbookFormatProvider formatProvider;

						if (ext.ToLower().Contains("csv"))
						{
							formatProvider = new CsvFormatProvider();
							if (ext.ToLower().Contains("csv"))
							{
								formatProvider = new CsvFormatProvider();

								// "Tab" (case-insensitive) becomes a tab character. Otherwise only
								// the first character counts, so ";;" gives ';'. A null or empty
								// Separator keeps the provider's default delimiter.
								if (!string.IsNullOrEmpty(this.Separator))
								{
									char delimiter;
									if (string.Compare(this.Separator, "Tab", true) == 0)
									{
										delimiter = '\t';
									}
									else
									{
										delimiter = this.Separator[0];
									}
									(formatProvider as CsvFormatProvider).Settings.Delimiter = delimiter;
								}
							}
						}
						else
						{
							// Any extension not containing "csv" is read as xlsx.
							formatProvider = new XlsxFormatProvider();
						}

						// The wait cursor is cleared in the finally block whether or not the
						// import succeeds.
						Mouse.OverrideCursor = Cursors.Wait;
						Workbook wb = formatProvider.Import(stream);
						wb.Name = openFileDialog.SafeFileName;
						Worksheet worksheet = wb.ActiveWorksheet;
						this.ExcelFileContent = wb;
						DataTable dt = new DataTable();
						var i = 0;
						this.MaxNumberOfColumns = worksheet.UsedCellRange.ColumnCount;

						var column = new DataColumn(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:RowIndex"));

						dt.Columns.Add(column);

						// HeaderRowIndex is 1-based in the template, so a value of 1 reads sheet
						// row 0.
						GetHeadersFromWorksheetAndColumnName(worksheet, dt, this.EditObject.HeaderRowIndex - 1   , column);
						// DataStartRowIndex is also 1-based: a value of 2 starts at sheet row 1.
						// The start row is not compared with the header row, so a header row at or
						// after it is copied as data.
						for (i = this.EditObject.DataStartRowIndex - 1; i < worksheet.UsedCellRange.RowCount; i++)
						{
							var dr = dt.NewRow();

							// Stores the 1-based sheet row so preview rows can be traced back to
							// the file.
							dr[0] = (i + 1);

							for (var j = 0; j < worksheet.UsedCellRange.ColumnCount; j++)
							{
								decimal dValue = default(decimal);
								var cell = worksheet.Cells[i, j];
								var cellValue = worksheet.Cells[i, j].GetValue().Value;
								// A formula cell shows its formatted result. A numeric result is
								// parsed to decimal when possible, otherwise the text is kept.
								if (cellValue.ValueType == CellValueType.Formula)
								{
									var strValue = cellValue.GetResultValueAsString(cell.GetFormat().Value);

									if (cellValue.ResultValueType == CellValueType.Number)
									{
										if (decimal.TryParse(strValue, out dValue))
										{
											dr[j + 1] = dValue;
										}
										else
										{
											dr[j + 1] = strValue;
										}
									}
									else
									{
										dr[j + 1] = strValue;
									}

									// A result that starts with '#' and ends with '?', as in
									// Excel's "#NAME?", triggers a one-time warning, and the text
									// is still copied.
									if (!displayWarningMessage && strValue.Length > 0 && strValue[0] == '#' &&
										strValue[strValue.Length - 1] == '?')
									{
										MessageService.MessageService.ShowAlertMessage(LocExtension
																						   .GetLocalizedValue<
																							   string>(
																							   "WellaVo.Resources:Strings:WrongFormulaMessage"));
										displayWarningMessage = true;
									}
								}
								else if (cell.GetFormat().Value.FormatStringInfo.FormatType == Telerik.Windows.Documents.Spreadsheet.Formatting.FormatStrings.FormatStringType.Date)
								{
									// A date-formatted cell holds an OLE Automation serial number
									// whose whole part counts days and whose fraction is the time
									// of day. Text that does not parse is kept raw.
									double dDate = 0;
									if (double.TryParse(cellValue.RawValue, out dDate))
									{
										dr[j + 1] = DateTime.FromOADate(dDate);
									}
									else
									{
										dr[j + 1] = cellValue.RawValue;
									}
								}
								else if (cellValue.ResultValueType == CellValueType.Number)
								{
									// decimal.TryParse uses the current culture. When it fails,
									// the raw text is kept instead.
									if (decimal.TryParse(cellValue.RawValue, out dValue))
									{
										dr[j + 1] = dValue;
									}
									else
									{
										dr[j + 1] = cellValue.RawValue;
									}
								}
								else
								{
									dr[j + 1] = cellValue.RawValue;
								}
							}

							dt.Rows.Add(dr);
							// Caps the preview. The row is added before this check, so a start
							// index of 1 yields 101 rows (sheet rows 0 to 100) and a start index
							// of 2 yields 100.
							if (i >= 100)
							{
								break;
							}
						}

						// AutoMatchColumns runs only after FileContent and Headers are filled, so
						// derived classes can match against them.
						this.FileContent = dt;
						this.OnPropertyChanged(()=>FileContent);
						this.AutoMatchColumns();
					}
				}
				catch (Exception ex)
				{
					// Clears the cursor before showing the error box, so the dialog does not
					// appear under a wait cursor.
					Mouse.OverrideCursor = null;

					MessageService.MessageService.ShowErrorBox(ex);
				}
				finally
				{
					Mouse.OverrideCursor = null;
				}
			}
		}
	}
}
