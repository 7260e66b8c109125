/*
 * Shared helpers for worksheet import processors. A subclass overrides ImportData, reads each cell
 * with GetValue, and passes the text to SetProperty, which writes it by reflection into the entity
 * property named by the column mapping. GetValue tags text from date-formatted cells with
 * typeof(DateTime), and SetProperty uses that tag to parse serial date numbers. Conversion
 * failures are collected in ErrorList through AddError instead of being thrown. Language and
 * Country columns are resolved to entities from the data context instead of being converted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using WellaVo.Data.DatabaseUtilities;
using WellaVo.Data.Models;
using WellaVo.Resources;
using Telerik.Windows.Documents.Spreadsheet.Formatting.FormatStrings;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace WellaVo.Infrastructure
{
    public abstract class ImportProcessingBase
    {
        /// <summary>
        /// Placeholder written into a [Required] string property when its text cannot be converted,
        /// so the entity still carries a value.
        /// </summary>
        public const string DefaultString = @"n\a";

        /// <summary>
        /// Zero-based sheet row indices that an import left out. The property has no initializer,
        /// so it needs a list before a subclass adds to it.
        /// </summary>
        public List<int> SkippedRows { get; set; }

        public List<ErrorInfo> ErrorList { get; set; } = new List<ErrorInfo>();

        public Dictionary<string, string> DuplicatedItems { get; set; }

        public virtual void ImportData(ImportProcessingParameter parameters)
        {
        }

        /// <summary>
        /// Converts the zero-based sheet row to a one-based number, so row 4 is reported as 5. The
        /// column number and display name come from the mapping, and a null message becomes an
        /// empty string.
        /// </summary>
        protected virtual void AddError(int row, ExcelImportLinkVM column, ErrorType errorType, string errorMessage = null)
        {
            this.ErrorList.Add(new ErrorInfo()
            {
                Row = row + 1,
                Column = column.ColumnIndex,
                ColumnName = column.Constant.DisplayName,
                Type = errorType,
                Message = errorMessage ?? string.Empty
            });
        }

        /// <summary>
        /// Checks each column of the used range in the given row and returns false at the first
        /// cell whose value is not empty.
        /// </summary>
        protected bool IsRowEmpty(Worksheet sheet, int row)
        {
            // The upper bound is inclusive, so the last used column is checked too.
            for (int i = sheet.UsedCellRange.FromIndex.ColumnIndex; i <= sheet.UsedCellRange.ToIndex.ColumnIndex; i++)
            {
                if (sheet.Cells[row, i].GetValue().Value.ResultValueType != CellValueType.Empty)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Blank text, or a missing property named column.ConstantName, leaves obj unchanged.
        /// Language and Country are looked up in context, DateTime-tagged values are parsed as
        /// dates, and all other values go through the property type's TypeConverter. row is used
        /// only for error reporting.
        /// </summary>
        protected void SetProperty(ExcelImportLinkVM column, object obj, Tuple<string, Type> value, PropertyInfo[] propertiesInfo, WellaVoDbContext context, int row)
        {
            if (string.IsNullOrWhiteSpace(value.Item1))
            {
                return;
            }

            string stringValue = value.Item1;
            string propertyName = column.ConstantName;

            PropertyInfo propertyInfo = propertiesInfo.FirstOrDefault(x => string.Compare(x.Name, propertyName) == 0);

            if (propertyInfo == null)
            {
                return;
            }

            ////Truncate the value if the maximum length is exceeded
            if (column.Constant.MaxLenght != null)
            {
                if (stringValue.Length > column.Constant.MaxLenght && column.Constant.MaxLenght != null)
                {
                    stringValue = stringValue.Substring(0, column.Constant.MaxLenght.Value);
                }
            }

            if (string.Compare(propertyInfo.Name, "Language") == 0)
            {
                string lowerValue = stringValue.ToLower();
                // Matches the language code ignoring case, or any language whose lowercased name
                // contains the lowercased text. With no match it falls back to a language found
                // from ApplicationSettings.UILanguage. Both the navigation property and LanguageId
                // are then set.
                Language language = context.Language.FirstOrDefault(x => string.Compare(x.Code, stringValue, true) == 0 || x.Name.ToLower().Contains(lowerValue));
                if (language == null)
                {
                    language = context.Language.FirstOrDefault(x => string.Compare(x.Code, ApplicationSettings.UILanguage, true) == 0 || x.Name.ToLower().Contains(ApplicationSettings.UILanguage));
                }

                propertyInfo.SetValue(obj, language);
                PropertyInfo languageId = propertiesInfo.First(x => string.Compare(x.Name, "LanguageId") == 0);
                languageId?.SetValue(obj, language.Id);
            }
            else if (string.Compare(propertyInfo.Name, "Country") == 0)
            {
                // The text may be a country code, a name in any of the three name columns, or the
                // IVR value, all compared ignoring case. When nothing matches, Country and
                // CountryId stay unset and no error is added.
                Country country = context.Country.FirstOrDefault(x => string.Compare(x.Code, stringValue, true) == 0 || string.Compare(x.Name, stringValue, true) == 0 || string.Compare(x.BgName, stringValue, true) == 0
                 || string.Compare(x.DeName, stringValue, true) == 0 || string.Compare(x.IVR, stringValue, true) == 0);

                if (country != null)
                {
                    propertyInfo.SetValue(obj, country);
                    PropertyInfo countryId = propertiesInfo.First(x => string.Compare(x.Name, "CountryId") == 0);
                    countryId?.SetValue(obj, country.Id);
                }
            }
            else
            {
                Type dtType = typeof(DateTime);
                Type propertyType = null;
                // A generic type such as DateTime? is unwrapped to its first type argument, so
                // nullable date properties also take the date path.
                if (propertyInfo.PropertyType.IsGenericType)
                {
                    propertyType = propertyInfo.PropertyType.GenericTypeArguments.First();
                }
                else
                {
                    propertyType = propertyInfo.PropertyType;
                }

                if (value.Item2 != null && value.Item2 == dtType && propertyType == dtType)
                {
                    DateTime dt;
                    double oaDate = 0;
                    // A date-formatted cell holds an OLE Automation serial number as raw text, so
                    // "2" becomes 1 January 1900 through FromOADate. Other text is tried as a date
                    // string. If both attempts fail, only required columns fall back to the
                    // current time.
                    if (double.TryParse(stringValue, out oaDate))
                    {
                        var result = DateTime.FromOADate(oaDate);
                        propertyInfo.SetValue(obj, result);
                    }
                    else if (DateTime.TryParse(stringValue, out dt))
                    {
                        propertyInfo.SetValue(obj, dt);
                    }
                    else
                    {
                        if (column.Constant.IsRequired)
                        {
                            propertyInfo.SetValue(obj, DateTime.Now);
                        }
                    }
                }
                else
                {
                    // The converter is taken for the declared type, nullable included. Text "abc"
                    // for an int property throws an exception that wraps a FormatException, which
                    // the second filter below catches.
                    TypeConverter converter = TypeDescriptor.GetConverter(propertyInfo.PropertyType);
                    object convertedValue = null;
                    try
                    {
                        convertedValue = converter.ConvertFromString(stringValue);
                        propertyInfo.SetValue(obj, convertedValue);
                    }
                    catch (NotSupportedException)
                    {
                        if (propertyInfo.PropertyType == typeof(string))
                        {
                            if (propertyInfo.CustomAttributes.Any(x => x.AttributeType == typeof(RequiredAttribute)))
                            {
                                propertyInfo.SetValue(obj, DefaultString);
                            }
                        }
                    }
                    catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex.InnerException is FormatException)
                    {
                        // Values that cannot be converted to the property type are left unset and
                        // reported as wrong data.
                        AddError(row, column, ErrorType.WrongDataType, ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Date-formatted cells with plain values keep their RawValue and are tagged DateTime.
        /// Formula and rich text cells instead return their result formatted with the cell format,
        /// and they are never tagged.
        /// </summary>
        protected Tuple<string, Type> GetValue(Worksheet sheet, int row, int column)
        {
            CellValueFormat format = sheet.Cells[row, column].GetFormat().Value;
            ICellValue value = sheet.Cells[row, column].GetValue().Value;

            string stringValue = null;
            stringValue = value.RawValue;

            switch (value.ResultValueType)
            {
                case CellValueType.Empty:
                case CellValueType.Boolean:
                case CellValueType.Number:
                case CellValueType.Text:
                case CellValueType.Error:
                    if (format.FormatStringInfo.FormatType.Value == FormatStringType.DateTime)
                    {
                        return new Tuple<string, Type>(stringValue, typeof(DateTime));
                    }

                    return new Tuple<string, Type>(stringValue, null);
                case CellValueType.Formula:
                case CellValueType.RichText:
                    stringValue = value.GetResultValueAsString(format);
                    return new Tuple<string, Type>(stringValue, null);
                default:
                    return new Tuple<string, Type>(stringValue, null);
            }
        }

        /// <summary>
        /// Adds one to counter for null, empty or whitespace text, so callers can tally blank cells
        /// across several calls.
        /// </summary>
        protected void CountEmptyValues(string value, ref int counter)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                counter++;
            }
        }
    }
}
