/*
 * View model for one row of an Excel import mapping, pairing a mapping constant with its stored
 * link record. ColumnIndex is kept in the DbLink record, so bindings edit that record directly; 1
 * is the first entry of Headers and 0 means unmapped. Setting ColumnIndex, or a change in Headers
 * reported through Headers_CollectionChanged, picks the matching header name into Header. The
 * IDataErrorInfo indexer flags a required constant that is left unmapped.
 */
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using WPFLocalizeExtension.Extensions;
using WellaVo.Infrastructure.Converters;

namespace WellaVo.Infrastructure
{
    public class ExcelImportLinkVM : BindableBase, IDataErrorInfo
    {
        private string _header;
        private int _rowIndex;
        private ExcelImportMappingConstant _excelImportMappingConstant;
        private ExcelImportLink _excelImportLink;
        private ObservableCollection<string> _headers;

       
        #region Ctor
        /// <summary>
        /// DbLink must be set before anything reads ColumnIndex, because its getter reads through
        /// DbLink. The final change notification makes bindings read the stored index.
        /// </summary>
        public ExcelImportLinkVM(ExcelImportMappingConstant constant,
            ExcelImportLink dbLink)
        {
            Constant = constant;
            DbLink = dbLink;
            OnPropertyChanged(() => ColumnIndex);
        }
        #endregion

       
        /// <summary>
        /// Nothing in this class subscribes this handler to Headers. Because the index is 1-based,
        /// ColumnIndex 3 reads Headers[2], and Header stays as it is while the list is still
        /// shorter than the index.
        /// </summary>
        public void Headers_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (ColumnIndex > 0 && Headers.Count > ColumnIndex - 1)
            {
                Header = Headers[this.ColumnIndex - 1];
            }
        }

        public String Header
        {
            get { return _header; }
            set
            {
                // Ordinal comparison, so a change in letter case still counts as a change and
                // raises notification.
                if (String.Equals(_header, value, StringComparison.Ordinal))
                    return;
                _header = value;
                OnPropertyChanged("Header");
            }
        }

        public int RowIndex
        {
            get { return _rowIndex; }
            set
            {
                if (_rowIndex == value) return;
                _rowIndex = value;
                OnPropertyChanged("RowIndex");
            }
        }

        public int ColumnIndex
        {
            // No backing field: the value is read from and written to the linked record, which
            // throws if DbLink is null.
            get { return this.DbLink.ColumnIndex; }

            set
            {
                if (ColumnIndex == value) return;
                this.DbLink.ColumnIndex = value;
                OnPropertyChanged(() => ColumnIndex);
                // With 5 headers, value 2 sets Header to Headers[1]; value 7 or a negative value
                // leaves Header unchanged; value 0 clears it.
                if (Headers != null && Headers.Count >= value && value > 0)
                {
                    Header = Headers[value - 1];
                }
                else if (value == 0)
                {
                    Header = null;
                }
                // Raising "Item" signals the indexer, so the required-column check can be read
                // again after the index changes.
                OnPropertyChanged("Item");
                OnPropertyChanged("ColumnIndex");
            }
        }

        

        public ExcelImportMappingConstant Constant
        {
            get { return _excelImportMappingConstant; }
            set
            {
                if (Object.Equals(_excelImportMappingConstant,value)) return;

                _excelImportMappingConstant = value;
                // ConstantName is derived from Constant, so it is announced here as well.
                OnPropertyChanged("ConstantName");
                OnPropertyChanged("Item");
           
                OnPropertyChanged("Constant");
            }
        }

        public string ConstantName
        {
            // Throws if Constant is null.
            get { return Constant.ConstantName; }
        }
        public ExcelImportLink DbLink
        {
            get { return _excelImportLink; }
            set
            {
                if (Object.Equals(_excelImportLink , value)) return;

                _excelImportLink = value;
                OnPropertyChanged("ColumnIndex");
                OnPropertyChanged("Item");
               
                OnPropertyChanged("DbLink");

            }
        }

        public ObservableCollection<String> Headers
        {
            get { return _headers; }
            set
            {
                if (Object.Equals(_headers, value)) return;
                _headers = value;
                OnPropertyChanged("Headers");

            }
        }

        /// <summary>
        /// No object-level error is reported; validation is per property through the indexer.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        public string this[string columnName]
        {
            get
            {
                // ColumnIndex is the only property validated. It gives the localized required
                // message when the column is 0 and the constant is required; null means no error.
                if (columnName == ("ColumnIndex"))
                {
                    if (this.ColumnIndex == 0 && Constant.IsRequired)
                    {
                        return LocExtension.GetLocalizedValue<string>($"WellaVo.Resources:Strings:IsRequired");
                    }
                }
                return null;
            }
        }
    }
}
