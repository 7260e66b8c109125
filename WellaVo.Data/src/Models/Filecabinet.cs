/*
 * Holds a stored file as a data entity: its MIME type, its original file name and its raw bytes.
 * Each setter raises PropertyChanged only when it changes the value. The Id and the two modify
 * fields are excluded from JSON, so serialized output carries only type, name and content, and an
 * instance read back from JSON has Id 0. Newtonsoft writes FileContent as a base64 string.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class Filecabinet : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _mimeFileType;
        private string _originalFileName;
        private byte[] _fileContent;
        private string _modifyUser;
        private DateTime? _modifyDate;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        #region public properties

        [Key]
        [JsonIgnore]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id == value)
                    return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }


        /// <summary>
        /// The 255 limit applies to the mapper and validators; the setter itself accepts longer
        /// strings.
        /// </summary>
        [MaxLength(255)]
        public string MimeFileType
        {
            get { return _mimeFileType; }
            set
            {
                if (string.Equals(_mimeFileType, value, StringComparison.Ordinal))
                    return;
                _mimeFileType = value;
                OnPropertyChanged("MimeFileType");
            }
        }

        [MaxLength(255)]
        public string OriginalFileName
        {
            get { return _originalFileName; }
            set
            {
                if (string.Equals(_originalFileName, value, StringComparison.Ordinal))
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
                // For arrays, Equals compares references, not contents. Assigning a new array with
                // identical bytes raises the event, while changing bytes inside the current array
                // raises nothing.
                if (Equals(_fileContent, value))
                    return;
                _fileContent = value;
                OnPropertyChanged("FileContent");
            }
        }

        /// <summary>
        /// Computed marks this column as filled by the database rather than by values set here.
        /// </summary>
        [JsonIgnore]
        [MaxLength(128)]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public string ModifyUser
        {
            get { return _modifyUser; }
            set
            {
                if (string.Equals(_modifyUser, value, StringComparison.Ordinal))
                    return;
                _modifyUser = value;
                OnPropertyChanged("ModifyUser");
            }
        }

        [JsonIgnore]
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get { return _modifyDate; }
            set
            {
                if (Nullable.Equals(_modifyDate, value))
                    return;
                _modifyDate = value;
                OnPropertyChanged("ModifyDate");
            }
        }
        #endregion

        /// <summary>
        /// Subscribers receive this instance as sender. The local copy prevents a race with
        /// unsubscription between the check and the call.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
