/*
 * Holds one named setting whose content is either a string Value or a byte array BlobValue,
 * together with flags, a description, a database-assigned Id and database-computed audit fields.
 * Each setter skips a value equal to the current one and otherwise stores it and raises
 * PropertyChanged for that property alone. No property depends on another, so one change produces
 * exactly one notice. Nothing in the class reads the IsBlob, IsEncrypted, IsText or IsVisible
 * flags or chooses between Value and BlobValue, so keeping them consistent is up to callers.
 */
namespace WellaVo.Data.Models
{
   using System;
   using System.ComponentModel;
   using System.ComponentModel.DataAnnotations;
   using System.ComponentModel.DataAnnotations.Schema;

   /// <summary>
   /// Unlike ServiceRendered, it neither derives from EntityBase nor overrides Equals, so two
   /// instances are equal only when they are the same object.
   /// </summary>
   public class Setup : System.ComponentModel.INotifyPropertyChanged
   {
      private int id;

      private string name;

      private string settingValue;

      private byte[] blobValue;

      private bool isBlob;

      private bool isEncrypted;

      private bool isText;

      private bool isVisible;

      private string description;

      private string modifyUser;

      private System.Nullable<System.DateTime> modifyDate;
      
      /// <summary>
      /// NonSerialized on the backing field keeps subscribers out of binary serialization of the
      /// setting.
      /// </summary>
      [field: NonSerialized()]
      public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
      
      /// <summary>
      /// Identity means the database assigns the key on insert, so a new instance holds 0 until it
      /// is saved.
      /// </summary>
      [System.ComponentModel.DataAnnotations.Schema.DatabaseGenerated(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity)]
      [System.ComponentModel.DataAnnotations.Key()]
      public int Id
      {
         get
         {
            return this.id;
         }
         set
         {
            if ((this.id == value))
            {
               return;
            }
            this.id = value;
            this.OnPropertyChanged("Id");
         }
      }
      
      /// <summary>
      /// No Required or length attribute, so null or empty names pass validation; the ordinal
      /// comparison treats names that differ only in case as different values.
      /// </summary>
      public string Name
      {
         get
         {
            return this.name;
         }
         set
         {
            if (string.Equals(this.name, value, System.StringComparison.Ordinal))
            {
               return;
            }
            this.name = value;
            this.OnPropertyChanged("Name");
         }
      }
      
      /// <summary>
      /// Stored in the settingValue field; the ordinal comparison means a change of case alone
      /// still raises a notice.
      /// </summary>
      public string Value
      {
         get
         {
            return this.settingValue;
         }
         set
         {
            if (string.Equals(this.settingValue, value, System.StringComparison.Ordinal))
            {
               return;
            }
            this.settingValue = value;
            this.OnPropertyChanged("Value");
         }
      }
      
      /// <summary>
      /// object.Equals compares arrays by reference: assigning a new array with the same bytes
      /// still raises BlobValue, while changing bytes inside the current array raises nothing.
      /// </summary>
      public byte[] BlobValue
      {
         get
         {
            return this.blobValue;
         }
         set
         {
            if (object.Equals(this.blobValue, value))
            {
               return;
            }
            this.blobValue = value;
            this.OnPropertyChanged("BlobValue");
         }
      }
      
      public bool IsBlob
      {
         get
         {
            return this.isBlob;
         }
         set
         {
            if ((this.isBlob == value))
            {
               return;
            }
            this.isBlob = value;
            this.OnPropertyChanged("IsBlob");
         }
      }
      
      public bool IsEncrypted
      {
         get
         {
            return this.isEncrypted;
         }
         set
         {
            if ((this.isEncrypted == value))
            {
               return;
            }
            this.isEncrypted = value;
            this.OnPropertyChanged("IsEncrypted");
         }
      }
      
      public bool IsText
      {
         get
         {
            return this.isText;
         }
         set
         {
            if ((this.isText == value))
            {
               return;
            }
            this.isText = value;
            this.OnPropertyChanged("IsText");
         }
      }
      
      public bool IsVisible
      {
         get
         {
            return this.isVisible;
         }
         set
         {
            if ((this.isVisible == value))
            {
               return;
            }
            this.isVisible = value;
            this.OnPropertyChanged("IsVisible");
         }
      }
      
      public string Description
      {
         get
         {
            return this.description;
         }
         set
         {
            if (string.Equals(this.description, value, System.StringComparison.Ordinal))
            {
               return;
            }
            this.description = value;
            this.OnPropertyChanged("Description");
         }
      }
      
      /// <summary>
      /// Computed, like ModifyDate: the database supplies this value, so a value set here is not
      /// written back on save.
      /// </summary>
      [System.ComponentModel.DataAnnotations.MaxLength(128)]
      [System.ComponentModel.DataAnnotations.Schema.DatabaseGenerated(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Computed)]
      public string ModifyUser
      {
         get
         {
            return this.modifyUser;
         }
         set
         {
            if (string.Equals(this.modifyUser, value, System.StringComparison.Ordinal))
            {
               return;
            }
            this.modifyUser = value;
            this.OnPropertyChanged("ModifyUser");
         }
      }
      
      [System.ComponentModel.DataAnnotations.Schema.DatabaseGenerated(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Computed)]
      public System.Nullable<System.DateTime> ModifyDate
      {
         get
         {
            return this.modifyDate;
         }
         set
         {
            if ((this.modifyDate == value))
            {
               return;
            }
            this.modifyDate = value;
            this.OnPropertyChanged("ModifyDate");
         }
      }
      
      /// <summary>
      /// Raises PropertyChanged with the given name when there is a subscriber; virtual so a
      /// subclass can intercept notices, and called only after the field has been stored.
      /// </summary>
      public virtual void OnPropertyChanged(string propertyName)
      {
         if ((this.PropertyChanged != null))
         {
            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
         }
      }
   }
}
