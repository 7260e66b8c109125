/*
 * Carries a file's byte content with its MIME type string and original file name, plus optional
 * table and file cabinet references, keyed by UsageId. Each change is reported through
 * PropertyChanged. It derives from no base class and uses [Key] as its only data annotation.
 * Setters follow the same compare, store and notify sequence, and the event's delegate field is
 * swapped with compare-and-exchange.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading;

namespace WellaVo.Data.Models
{
    public class FileCabinetDetail : INotifyPropertyChanged
    {
        /// <summary>
        /// [Key] marks UsageId as the primary key; no DatabaseGenerated option is set here.
        /// </summary>
        [Key]
        public Int32 UsageId
        {
            get { return _usageId; }
            set
            {
                if (_usageId == value)
                    return;
                _usageId = value;
                OnPropertyChanged("UsageId");
            }
        }
        public Guid? TableGuid
        {
            get { return _tableGuid; }
            set
            {
                if (Nullable.Equals(_tableGuid, value))
                    return;
                _tableGuid = value;
                OnPropertyChanged("TableGuid");
            }
        }
        public String TableName
        {
            get { return _tableName; }
            set
            {
                if (String.Equals(_tableName, value, StringComparison.Ordinal))
                    return;
                _tableName = value;
                OnPropertyChanged("TableName");
            }
        }
        /// <summary>
        /// Because the field is nullable, the cabinet reference may be absent, and Nullable.Equals
        /// treats null and null as equal.
        /// </summary>
        public int? FilecabinetId
        {
            get { return _filecabinetId; }
            set
            {
                if (Nullable.Equals(_filecabinetId, value))
                    return;
                _filecabinetId = value;
                OnPropertyChanged("FilecabinetId");
            }
        }
        public String MimeFileType
        {
            get { return _mimeFileType; }
            set
            {
                if (String.Equals(_mimeFileType, value, StringComparison.Ordinal))
                    return;
                _mimeFileType = value;
                OnPropertyChanged("MimeFileType");
            }
        }
        public String OriginalFileName
        {
            get { return _originalFileName; }
            set
            {
                if (String.Equals(_originalFileName, value, StringComparison.Ordinal))
                    return;
                _originalFileName = value;
                OnPropertyChanged("OriginalFileName");
            }
        }
        public byte[] FileContent
        {
            get { return _fileContent; }
            set
            {
                // Arrays do not override Equals, so this compares references. Assigning a new
                // array with identical bytes raises the event, while editing the bytes of the
                // current array in place raises nothing.
                if (Equals(_fileContent, value))
                    return;
                _fileContent = value;
                OnPropertyChanged("FileContent");
            }
        }

        #region Fields

        /// <summary>
        /// NonSerialized keeps subscribers out of serializers that honor it, so a serialized file
        /// record carries only its data.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        private int _usageId;
        private Guid? _tableGuid;
        private String _tableName;
        private int? _filecabinetId;
        private String _mimeFileType;
        private String _originalFileName;
        private byte[] _fileContent;

        #endregion
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged
        {
            // The swap succeeds only when the field still holds the delegate read before
            // combining; otherwise the loop retries with the newer one.
            add { PropertyChangedEventHandler handler = _propertyChanged; PropertyChangedEventHandler newHandler; do { newHandler = handler; PropertyChangedEventHandler copy = (PropertyChangedEventHandler)Delegate.Combine(newHandler, value); handler = Interlocked.CompareExchange(ref _propertyChanged, copy, newHandler); } while (handler != newHandler); }
            // Mirrors add with Delegate.Remove; removing a handler that is not subscribed leaves
            // the list as it was.
            remove { PropertyChangedEventHandler handler = _propertyChanged; PropertyChangedEventHandler newHandler; do { newHandler = handler; PropertyChangedEventHandler copy = (PropertyChangedEventHandler)Delegate.Remove(newHandler, value); handler = Interlocked.CompareExchange(ref _propertyChanged, copy, newHandler); } while (handler != newHandler); }
        }

        /// <summary>
        /// Every setter calls this after storing its value. When no handler is attached, no event
        /// is raised.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (!(_propertyChanged == null))
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
