/*
 * Holds one media item attached to a vehicle: where its content lives by name, path or link, its
 * type, size and upload time, two optional byte arrays, display flags and a position. Every
 * property works the same way. The setter compares the incoming value with its backing field and
 * returns without side effects when they count as equal. Otherwise it stores the value and then
 * calls OnPropertyChanged with the property's name, so listeners hear only real changes and
 * already see the new value. The key is generated by the database, and the Vehicle reference is
 * left out of JSON, so serialized output carries only VehicleId.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class VehicleMedia : EntityBase, INotifyPropertyChanged
    {
        private int _id;
        private string _blobName;
        private string _contentType;
        private bool _displayMissingImage;
        private string _downloadLink;
        private string _filePath;
        private long? _fileSize;
        private string _filename;
        private byte[] _image;
        private bool _isDeactivated;
        private bool _isExpose;
        private bool _isImage;
        private bool _isMain;
        /// <summary>
        /// This is the only flag that starts true: a freshly constructed instance reports IsOnTop
        /// as true, while every other bool here starts false.
        /// </summary>
        private bool _isOnTop = true;
        private bool _isSelected;
        private byte[] _originalImage;
        private int? _position;
        private DateTime _uploadDate;
        private Vehicle _vehicle;
        private int _vehicleId;

        /// <summary>
        /// Key with DatabaseGenerated(Identity) marks Id as a store-generated primary key, so a new
        /// instance keeps the default 0 until the row is inserted; if the generated value is
        /// written back, the setter raises a change event.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get { return this._id; }
            set
            {
                if (this._id == value)
                    return;
                this._id = value;
                this.OnPropertyChanged(nameof(Id));
            }
        }

        public string BlobName
        {
            get { return this._blobName; }
            set
            {
                // Ordinal comparison is case-sensitive and culture-free, so "a.jpg" to "A.jpg"
                // counts as a change and raises an event; null to null is equal and silent, while
                // null to an empty string is a change.
                if (string.Equals(this._blobName, value, StringComparison.Ordinal))
                    return;
                this._blobName = value;
                this.OnPropertyChanged(nameof(BlobName));
            }
        }

        public string ContentType
        {
            get { return this._contentType; }
            set
            {
                if (string.Equals(this._contentType, value, StringComparison.Ordinal))
                    return;
                this._contentType = value;
                this.OnPropertyChanged(nameof(ContentType));
            }
        }

        public bool DisplayMissingImage
        {
            get { return this._displayMissingImage; }
            set
            {
                if (this._displayMissingImage == value)
                    return;
                this._displayMissingImage = value;
                this.OnPropertyChanged(nameof(DisplayMissingImage));
            }
        }

        public string DownloadLink
        {
            get { return this._downloadLink; }
            set
            {
                if (string.Equals(this._downloadLink, value, StringComparison.Ordinal))
                    return;
                this._downloadLink = value;
                this.OnPropertyChanged(nameof(DownloadLink));
            }
        }

        public string FilePath
        {
            get { return this._filePath; }
            set
            {
                if (string.Equals(this._filePath, value, StringComparison.Ordinal))
                    return;
                this._filePath = value;
                this.OnPropertyChanged(nameof(FilePath));
            }
        }

        public long? FileSize
        {
            get { return this._fileSize; }
            set
            {
                // Nullable comparison treats null and 0 as different, so going from a size of 0 to
                // null, or the reverse, raises an event; two nulls compare equal.
                if (this._fileSize == value)
                    return;
                this._fileSize = value;
                this.OnPropertyChanged(nameof(FileSize));
            }
        }

        public string Filename
        {
            get { return this._filename; }
            set
            {
                if (string.Equals(this._filename, value, StringComparison.Ordinal))
                    return;
                this._filename = value;
                this.OnPropertyChanged(nameof(Filename));
            }
        }

        public byte[] Image
        {
            get { return this._image; }
            set
            {
                // Arrays do not override Equals, so this is a reference check: assigning a new
                // array with identical bytes stores it and raises an event, while changing the
                // current array in place raises nothing.
                if (Equals(this._image, value))
                    return;
                this._image = value;
                this.OnPropertyChanged(nameof(Image));
            }
        }

        public bool IsDeactivated
        {
            get { return this._isDeactivated; }
            set
            {
                if (this._isDeactivated == value)
                    return;
                this._isDeactivated = value;
                this.OnPropertyChanged(nameof(IsDeactivated));
            }
        }

        public bool IsExpose
        {
            get { return this._isExpose; }
            set
            {
                if (this._isExpose == value)
                    return;
                this._isExpose = value;
                this.OnPropertyChanged(nameof(IsExpose));
            }
        }

        public bool IsImage
        {
            get { return this._isImage; }
            set
            {
                if (this._isImage == value)
                    return;
                this._isImage = value;
                this.OnPropertyChanged(nameof(IsImage));
            }
        }

        public bool IsMain
        {
            get { return this._isMain; }
            set
            {
                if (this._isMain == value)
                    return;
                this._isMain = value;
                this.OnPropertyChanged(nameof(IsMain));
            }
        }

        public bool IsOnTop
        {
            get { return this._isOnTop; }
            set
            {
                if (this._isOnTop == value)
                    return;
                this._isOnTop = value;
                this.OnPropertyChanged(nameof(IsOnTop));
            }
        }

        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                if (this._isSelected == value)
                    return;
                this._isSelected = value;
                this.OnPropertyChanged(nameof(IsSelected));
            }
        }

        public byte[] OriginalImage
        {
            get { return this._originalImage; }
            set
            {
                // Same reference-only check as Image; the two arrays are separate fields and no
                // setter here copies one into the other.
                if (Equals(this._originalImage, value))
                    return;
                this._originalImage = value;
                this.OnPropertyChanged(nameof(OriginalImage));
            }
        }

        public int? Position
        {
            get { return this._position; }
            set
            {
                if (this._position == value)
                    return;
                this._position = value;
                this.OnPropertyChanged(nameof(Position));
            }
        }

        public DateTime UploadDate
        {
            get { return this._uploadDate; }
            set
            {
                // DateTime equality compares ticks only, so a value that differs just in its Kind
                // counts as equal, is not stored and raises no event.
                if (this._uploadDate == value)
                    return;
                this._uploadDate = value;
                this.OnPropertyChanged(nameof(UploadDate));
            }
        }

        /// <summary>
        /// JsonIgnore keeps the referenced vehicle out of Newtonsoft.Json reading and writing, so
        /// the serialized form links by VehicleId alone. This setter does not touch VehicleId, and
        /// VehicleId's setter does not touch this reference, so a caller changing one must keep the
        /// other consistent.
        /// </summary>
        [JsonIgnore]
        public virtual Vehicle Vehicle
        {
            get { return this._vehicle; }
            set
            {
                // Static object.Equals returns early for the same reference or two nulls and
                // otherwise defers to the current vehicle's own Equals.
                if (Equals(this._vehicle, value))
                    return;
                this._vehicle = value;
                this.OnPropertyChanged(nameof(Vehicle));
            }
        }

        public int VehicleId
        {
            get { return this._vehicleId; }
            set
            {
                if (this._vehicleId == value)
                    return;
                this._vehicleId = value;
                this.OnPropertyChanged(nameof(VehicleId));
            }
        }

        #region Events

        /// <summary>
        /// The field: target applies NonSerialized to the event's hidden delegate field, so
        /// serializers that honour the attribute skip the subscriber list.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public and virtual, so derived types can hook every notification and outside code can
        /// raise one by name; with no subscribers the null-conditional call does nothing.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
