/*
 * Edits one Setup row in a dialog, converting between the stored Value/BlobValue columns and the
 * TextValue or BlobByteValue properties the form binds to. InitModel loads every Setup row, picks
 * or creates EditObject, then decrypts and decodes the stored value according to IsEncrypted,
 * IsText and IsBlob. SaveChanges runs the reverse path: it writes the edited value back to the
 * right column, encrypts it last, and then hands off to the base save. The NonShared export gives
 * each dialog its own instance, so this state never leaks between edits.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Text;
using WPFLocalizeExtension.Extensions;
using CreationPolicy = System.ComponentModel.Composition.CreationPolicy;

namespace WellaVo.Administration {
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class DatabaseSettingsFormViewModel : FormViewModelBase<Setup> {
		#region fields

		private string blobValue;
		private string pathText;
		private string textValue;

		#endregion

		#region properties
		/// <summary>
		/// True for CREATE and DELETE; false only while editing an existing row.
		/// </summary>
		public bool IsDisabledOnEdit => DataAction != DataAction.EDIT;

		/// <summary>
		/// Import applies only to binary entries: blob-flagged and not text.
		/// </summary>
		public bool EnableImportButton => EditObject.IsBlob && !EditObject.IsText;

		public string TextValue {
			get { return textValue; }
			set {
				// Ordinal comparison means only an exact character change raises PropertyChanged.
				if(string.Equals(textValue, value, StringComparison.Ordinal)) {
					return;
				}
				textValue = value;
				OnPropertyChanged(nameof(TextValue));
			}
		}

		public override void InitModel() {
			// Loading fills Setup.Local, which the Single lookup below searches; Single throws if
			// no row, or more than one row, has EditObjectId.
			DbContext.Setup.Load();
			IsDetail = false;
			DialogResult = false;

			EditObject = DataAction == DataAction.CREATE ? (new Setup()) : DbContext.Setup.Local.Single(x => x.Id == EditObjectId);

			// Encrypted values are decrypted for display, then shown either as text or as the
			// ISO-8859-1 bytes of the plaintext. An encrypted entry saved without a blob is read
			// like an unencrypted one.
			if(EditObject.IsEncrypted && EditObject.BlobValue != null) {
				if(EditObject.IsText) {
					TextValue = LoadBlob();
				} else {
					BlobByteValue = Encoding.GetEncoding("ISO-8859-1").GetBytes(LoadBlob());
				}
			} else {
				if(EditObject.IsText) {
					// A text blob that was never saved is shown as an empty string rather than
					// null.
					TextValue = EditObject.BlobValue == null ? string.Empty : Encoding.UTF8.GetString(EditObject.BlobValue);
				} else {
					BlobByteValue = EditObject.BlobValue;
				}
			}


			// Text entries without a blob keep their value in the Value column, so this overrides
			// the TextValue set from BlobValue above.
			if(EditObject.IsText && !EditObject.IsBlob) {
				TextValue = EditObject.Value;
			}
		}

		private byte[] blobByteValue;
		public byte[] BlobByteValue {
			get { return blobByteValue; }
			set {
				// Equals on arrays compares references, so assigning a new array with identical
				// bytes still raises the notification.
				if(Equals(blobByteValue, value)) {
					return;
				}
				blobByteValue = value;
				OnPropertyChanged(nameof(BlobByteValue));
			}
		}


		public string BlobValue {
			get {
				// Non-text entries show a localized placeholder instead of the field.
				return EditObject.IsText ? blobValue : LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NotAvailable");
			}
			set {
				if(string.Equals(blobValue, value)) {
					return;
				}
				if(EditObject.IsText) {
					SetProperty(ref blobValue, value);
				}
			}
		}

		public bool IsEncrypted {
			get { return EditObject.IsEncrypted; }
			set {
				if(IsEncrypted == value) {
					return;
				}
				bool isEncrypted = false;
				SetProperty(ref isEncrypted, value);
				EditObject.IsEncrypted = value;
			}
		}

		public string PathText {
			get { return pathText; }
			set {
				if(string.Equals(pathText, value)) {
					return;
				}
				SetProperty(ref pathText, value);
			}
		}

		#endregion

		#region CRUD

		/// <summary>
		/// EDIT needs no Add or Remove, because the tracked EditObject already carries its changes
		/// into base.SaveChanges.
		/// </summary>
		public override void SaveChanges() {
			switch(DataAction) {
				case DataAction.CREATE:
					DbContext.Setup.Add(EditObject);
					break;
				case DataAction.DELETE:
					DbContext.Setup.Remove(EditObject);
					break;
			}

			// Exactly one of these three branches runs for each IsText/IsBlob combination except
			// when both flags are false; in that case no edited value is copied.
			if(EditObject.IsText && !EditObject.IsBlob) {
				EditObject.Value = TextValue;
			}
			if(EditObject.IsText && EditObject.IsBlob) {
				EditObject.BlobValue = Encoding.UTF8.GetBytes(TextValue);
			}
			if(EditObject.IsBlob && !EditObject.IsText) {
				EditObject.BlobValue = BlobByteValue;
			}
			// Encryption runs last so it wraps the final bytes. It is skipped when EditObject.BlobValue
			// is null at this point.
			if(EditObject.IsEncrypted && EditObject.BlobValue != null) {
				UpdateBlob(EditObject.BlobValue);
			}
			
			base.SaveChanges();
		}

		/// <summary>
		/// Encrypts the plaintext as a string and stores the ciphertext's UTF-8 bytes. LoadBlob
		/// reverses these steps on read.
		/// </summary>
		private void UpdateBlob(byte[] blob) {
			// Binary entries go through ISO-8859-1, which maps each byte to one character, so any
			// bytes come back unchanged.
			string s = EditObject.IsText ? Encoding.UTF8.GetString(blob) : Encoding.GetEncoding("ISO-8859-1").GetString(blob);
			Crypto crypto = new Crypto();
			EditObject.BlobValue = Encoding.UTF8.GetBytes(crypto.Encrypt(s));
		}

		private string LoadBlob() {
			Crypto crypto = new Crypto();
			// UTF-8 decoding yields the ciphertext string that UpdateBlob stored.
			return crypto.Decrypt(Encoding.UTF8.GetString(EditObject.BlobValue));
		}

		protected override bool IsModelValid() {
			// Saving requires entity validation to pass and DisableSave(false) to return false.
			return DbContext.Entry(EditObject).GetValidationResult().IsValid && !DisableSave(false);
		}

		#endregion
	}
}
