/*
 * Stores a record linking an invoice or a credit note to two document numbers: a final DocumentNo
 * and a DraftDocumentNo. Each number is stored with an id named for a number-series line. Like the
 * other entities, every setter raises PropertyChanged with the property's name, but only when the
 * value actually differs from the stored one. ModifyUser and ModifyDate are filled by the
 * database.
 */
using DataAnnotationsExtensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;

namespace WellaVo.Data.Models
{
    public class DocumentNumberLink : EntityBase, System.ComponentModel.INotifyPropertyChanged
    {
        private int _id;
        private int? _invoiceId;
        private Invoice _invoice;
        private int? _creditNoteId;
        private CreditNote _creditNote;
        private string _documentNo;
        private string _draftDocumentNo;
        private int _nrSeriesLineDocNoId;
        private int _nrSeriesLineDocDraftNoId;
        private string _modifyUser;
        private DateTime? _modifyDate;

        #region Properties
        /// <summary>
        /// Identity: the database assigns the key on insert, and an unsaved link keeps 0.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id == value) return;
                _id = value;
                  OnPropertyChanged("Id");
            }
        }


        /// <summary>
        /// InvoiceId and CreditNoteId are both nullable and carry no validation attribute, so this
        /// class accepts either one, both, or neither.
        /// </summary>
        public int? InvoiceId
        {
            get { return _invoiceId; }
            set
            {
                if (_invoiceId == value) return;
                _invoiceId = value;
                 OnPropertyChanged("InvoiceId");
            }
        }

        public virtual Invoice Invoice
        {
            get { return _invoice; }
            set
            {
                // Static Equals: reassigning the same object, or null over null, raises no
                // notification.
                if (Equals(_invoice, value)) return;
                _invoice = value;
                 OnPropertyChanged("Invoice");
            }
        }

        public int? CreditNoteId
        {
            get { return _creditNoteId; }
            set
            {
                if (_creditNoteId == value) return;
                _creditNoteId = value;
                 OnPropertyChanged("CreditNoteId");
            }
        }

        public virtual CreditNote CreditNote
        {
            get { return _creditNote; }
            set
            {
                if (Equals(_creditNote, value)) return;
                _creditNote = value;
                 OnPropertyChanged("CreditNote");
            }
        }

        /// <summary>
        /// By default Required rejects null, empty and whitespace-only strings. The setter compares
        /// ordinally.
        /// </summary>
        [Required]
        public string DocumentNo
        {
            get { return _documentNo; }
            set
            {
                if (string.Equals(_documentNo, value, StringComparison.Ordinal)) return;
                _documentNo = value;
                 OnPropertyChanged("DocumentNo");
            }
        }

        /// <summary>
        /// Also required, so a record that passes validation carries both a draft number and a
        /// final number.
        /// </summary>
        [Required]
        public string DraftDocumentNo
        {
            get { return _draftDocumentNo; }
            set
            {
                if (string.Equals(_draftDocumentNo, value, StringComparison.Ordinal)) return;
                _draftDocumentNo = value;
                 OnPropertyChanged("DraftDocumentNo");
            }
        }

        /// <summary>
        /// Required on a non-nullable int accepts any value, 0 included, so an id that was never
        /// assigned still passes validation. The same holds for the draft id below.
        /// </summary>
        [Required]
        public int NrSeriesLineDocNoId
        {
            get { return _nrSeriesLineDocNoId; }
            set
            {
                if (_nrSeriesLineDocNoId == value) return;
                _nrSeriesLineDocNoId = value;
                 OnPropertyChanged("NrSeriesLineDocNoId");
            }
        }

        [Required]
        public int NrSeriesLineDocDraftNoId
        {
            get { return _nrSeriesLineDocDraftNoId; }
            set
            {
                if (_nrSeriesLineDocDraftNoId == value) return;
                _nrSeriesLineDocDraftNoId = value;
                 OnPropertyChanged("NrSeriesLineDocDraftNoId");
            }
        }

        /// <summary>
        /// Computed: Entity Framework does not send this value on save and reads the value the
        /// database produced.
        /// </summary>
        [MaxLength(128), DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public string ModifyUser
        {
            get => _modifyUser;
            set
            {
                if (string.Equals(_modifyUser, value, StringComparison.Ordinal)) return;
                _modifyUser = value;
                OnPropertyChanged("ModifyUser");
            }
        }

        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? ModifyDate
        {
            get => _modifyDate;
            set
            {
                if (_modifyDate == value) return;
                _modifyDate = value;
                OnPropertyChanged("ModifyDate");
            }
        }
        #endregion

        #region PropertyChange
        /// <summary>
        /// Keeps event subscribers out of binary serialization of the entity.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual so a derived class can change how notifications are raised; it is silent when
        /// nothing is subscribed.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
