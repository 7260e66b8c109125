/*
 * Backs one row that links a class field description to a DocuWare field and holds an optional
 * constant value, whose text form lives in the wrapped ClassFieldsDescriptionDWFieldLink entity.
 * The constructor must assign DbLink before DWFieldName and SelectedDWField, because those setters
 * write into it. It must also set SelectedDWField before ParseFreeText, which reads the FieldType
 * taken from the selected field. The ConstantValue setter and ParseFreeText convert between typed
 * values and DbLink.ConstantText using the same invariant pattern, while ConstantFormatedValue
 * renders the value for display. IsFreeText and IsIncomingInvoice decide whether a constant can be
 * entered and how it is shown, and the indexer reports required fields through IDataErrorInfo.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using DocuWare.Platform.ServerClient;
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Mvvm;
using Telerik.Windows.Controls;

namespace WellaVo.Infrastructure
{
	public class ClassFieldsDescriptionDWFieldLinkVM : BindableBase, IDataErrorInfo
	{
		/// <summary>
		/// Used both to write and to parse DbLink.ConstantText with the invariant culture, so a
		/// stored date round-trips; texts stored under a different pattern would no longer parse
		/// back.
		/// </summary>
		public const string DatePattern = "dd-MM-yyyy HH:mm";
		private string dWFieldName;
		private ClassFieldsDescriptionDWFieldHeader classFieldsDescriptionDWField;
		private Data.DocuWareItem selectedDWField;
		private object constantValue;
		private ClassFieldsDescription constant;
		private ClassFieldsDescriptionDWFieldLink dbLink;
		private PropertyInfo[] properties;
		private bool isIncomingInvoice;
		private TextAlignment textAlignment;
		private bool isFreeText;
		private bool isConstantReadOnly;
		private DWFieldType fieldType;
		private InputMode dateTimeInputMode;
		private string numberMask;

		public ClassFieldsDescriptionDWFieldLinkVM(ClassFieldsDescription constant, ClassFieldsDescriptionDWFieldLink link,
			Data.DocuWareItem docuWareItem, ClassFieldsDescriptionDWFieldHeader classFieldsDescriptionDWField, bool isFreeText,
			bool isIncomingInvoice, PropertyInfo[] propertyInfos)
		{
			IsFreeText = isFreeText;
			// Reduces to !(isFreeText && isIncomingInvoice), so the constant is editable only for
			// a free-text link on an incoming invoice; e.g. isFreeText true and isIncomingInvoice
			// false gives true, read-only.
			IsConstantReadOnly = !IsFreeText || (IsFreeText && !isIncomingInvoice);
			Constant = constant;
			DbLink = link;
			IsIncomingInvoice = isIncomingInvoice;
			Properties = propertyInfos;

			// Without a stored link a new one is built and tied to the description and header; a
			// header whose Id is 0 or less has no key yet, so the object itself is attached
			// instead.
			if (DbLink == null)
			{
				DbLink = new ClassFieldsDescriptionDWFieldLink();
				if (constant != null)
					DbLink.ClassFieldsDescriptionId = constant.Id;
				if (classFieldsDescriptionDWField.Id > 0)
				{
					DbLink.ClassFieldsDescriptionDWFieldHeaderId = classFieldsDescriptionDWField.Id;
				}
				else
					DbLink.ClassFieldsDescriptionDWFieldHeader = classFieldsDescriptionDWField;
			}

			this.classFieldsDescriptionDWField = classFieldsDescriptionDWField;

			// Runs after IsIncomingInvoice is set, so on an incoming invoice a stored name of
			// "FreeText" in any case switches IsFreeText on; the setter also writes the name back
			// into DbLink.
			DWFieldName = DbLink.DWFieldName;
			// If docuWareItem is null the setter returns early, leaving FieldType at its default
			// and IsFreeText at the constructor value. Because constantValue is still null here,
			// the setter's ConstantValue = null does nothing and DbLink.ConstantText survives for
			// ParseFreeText.
			SelectedDWField = docuWareItem;
			OnPropertyChanged(() => DWFieldName);

			// Must stay last: it depends on IsFreeText, DbLink and the FieldType set by the
			// assignments above.
			ParseFreeText();
		}

		public ClassFieldsDescription Constant
		{
			get { return constant; }
			set
			{
				if (Equals(constant, value))
					return;
				SetProperty(ref constant, value);

				// Clearing the value also clears DbLink.ConstantText when a value was held;
				// PropertyName is raised because it is read from Constant.
				ConstantValue = null;

				OnPropertyChanged("PropertyName");
			}
		}

		public ClassFieldsDescriptionDWFieldLink DbLink
		{
			get { return dbLink; }
			set
			{
				if (Equals(dbLink, value))
					return;
				dbLink = value;
				OnPropertyChanged("DbLink");
			}
		}

		public PropertyInfo[] Properties
		{
			get { return properties; }
			set
			{
				if (Equals(properties, value))
					return;
				properties = value;
				OnPropertyChanged("Properties");
			}
		}

		public Data.DocuWareItem SelectedDWField
		{
			get { return selectedDWField; }
			set
			{
				if (Equals(selectedDWField, value))
					return;
				SetProperty(ref selectedDWField, value);

				// A new field discards the typed value, since its type may not fit the new field's
				// type.
				ConstantValue = null;

				if (selectedDWField == null && IsIncomingInvoice)
				{
					IsFreeText = false;
				}
				else
				{
					// In this branch selectedDWField is non-null whenever IsIncomingInvoice is
					// true, so the Id comparison never dereferences null.
					if (IsIncomingInvoice)
					{
						if (string.Compare(selectedDWField.Id, "FreeText", true) == 0)
						{
							IsFreeText = true;
						}
						else
						{
							IsFreeText = false;
						}
					}

					if (selectedDWField != null && !string.IsNullOrEmpty(selectedDWField.Type))
					{
						// Type must name a DWFieldType member, or Enum.Parse throws
						// ArgumentException; Double and Int fields are right-aligned, all other
						// types left-aligned.
						FieldType = (DWFieldType)Enum.Parse(typeof(DWFieldType), selectedDWField.Type);

						if (FieldType == DWFieldType.Double || FieldType == DWFieldType.Int)
							TextAlignment = TextAlignment.Right;
						else
							TextAlignment = TextAlignment.Left;
					}

					// Recomputed here because IsFreeText may have just changed.
					IsConstantReadOnly = !IsFreeText || (IsFreeText && !IsIncomingInvoice);
				}
				OnPropertyChanged("ConstantFormatedValue");
				OnPropertyChanged("Item");
			}
		}

		public string DWFieldName
		{
			get { return dWFieldName; }
			set
			{
				if (string.Equals(dWFieldName, value, StringComparison.Ordinal))
					return;
				SetProperty(ref dWFieldName, value);

				// Keeps the entity's name in step with the view model; DbLink must already be set.
				DbLink.DWFieldName = value;

				if (IsIncomingInvoice && value != null && string.Compare(dWFieldName, "FreeText", true) == 0)
				{
					IsFreeText = true;
				}
				else if (IsIncomingInvoice)
				{
					IsFreeText = false;
				}
			}
		}

		public string PropertyName
		{
			get { return Constant?.PropertyName; }
		}

		public object ConstantValue
		{
			get { return constantValue; }
			set
			{
				if (Equals(constantValue, value))
					return;
				SetProperty(ref constantValue, value);

				OnPropertyChanged(() => ConstantFormatedValue);

				// Turns the value into stored text: null clears it, and a DateTime on a DT or Date
				// field uses DatePattern. A double is written with the invariant culture, e.g.
				// 1234.5 becomes "1234.5" on any machine; Int fields hold doubles because
				// ParseFreeText parses them as double. Any other value uses ToString, e.g. bool
				// true becomes "True", which ParseFreeText reads back as a bool.
				if (constantValue == null)
					DbLink.ConstantText = null;
				else if ((FieldType == DWFieldType.DT || FieldType == DWFieldType.Date) && constantValue is DateTime)
					DbLink.ConstantText = ((DateTime)constantValue).ToString(DatePattern, CultureInfo.InvariantCulture);
				else if (FieldType == DWFieldType.Double || (FieldType == DWFieldType.Int && constantValue is double))
					DbLink.ConstantText = ((double)constantValue).ToString(CultureInfo.InvariantCulture);
				else
					DbLink.ConstantText = constantValue.ToString();

				OnPropertyChanged("ConstantFormatedValue");
				OnPropertyChanged("Item");
			}
		}

		public string ConstantFormatedValue
		{
			get
			{
				// When the link is not free text the getter also forces left alignment as a side
				// effect and shows the "NotAvailable" resource text.
				if (!IsFreeText)
				{
					TextAlignment = TextAlignment.Left;
					return ResourceService.GetTextResource("NotAvailable");
				}
				else if (SelectedDWField != null && ConstantValue != null && IsFreeText && !IsIncomingInvoice)
					return FormatConstantValueByDocuWareField();
				else if (ConstantValue != null && IsFreeText && IsIncomingInvoice)
					return FormatConstantValueByConstantValueType();
				else
					return null;
			}
		}

		public bool IsIncomingInvoice
		{
			get { return isIncomingInvoice; }
			set
			{
				if (isIncomingInvoice == value)
					return;
				isIncomingInvoice = value;
				OnPropertyChanged("ConstantFormatedValue");
				OnPropertyChanged("Item");
				OnPropertyChanged("IsIncomingInvoice");
			}
		}

		public TextAlignment TextAlignment
		{
			get { return textAlignment; }
			set
			{
				if (textAlignment == value)
					return;
				textAlignment = value;
				OnPropertyChanged("TextAlignment");
			}
		}

		public bool IsFreeText
		{
			get { return isFreeText; }
			set
			{
				if (isFreeText == value)
					return;
				isFreeText = value;
				OnPropertyChanged("ConstantFormatedValue");
				OnPropertyChanged("Item");
				OnPropertyChanged("IsFreeText");
			}
		}

		public bool IsConstantReadOnly
		{
			get { return isConstantReadOnly; }
			set
			{
				if (isConstantReadOnly == value)
					return;
				isConstantReadOnly = value;
				OnPropertyChanged("IsConstantReadOnly");
			}
		}

		public DWFieldType FieldType
		{
			get { return fieldType; }
			set
			{
				if (fieldType == value)
					return;
				fieldType = value;
				OnPropertyChanged("ConstantFormatedValue");
				OnPropertyChanged("FieldType");
			}
		}

		public InputMode DateTimeInputMode
		{
			get { return dateTimeInputMode; }
			set
			{
				if (dateTimeInputMode == value)
					return;
				dateTimeInputMode = value;
				OnPropertyChanged("DateTimeInputMode");
			}
		}

		public CultureInfo Culture
		{
			get
			{
				return CultureInfo.CurrentCulture;
			}
		}

		public string NumberMask
		{
			get { return numberMask; }
			set
			{
				if (string.Equals(numberMask, value, StringComparison.Ordinal))
					return;
				numberMask = value;
				OnPropertyChanged("NumberMask");
			}
		}

		public string Error
		{
			get { return null; }
		}

		/// <summary>
		/// Per-property IDataErrorInfo check, where null means no error: ConstantValue is required
		/// for free text, SelectedDWField for free text outside incoming invoices, and "DbLink"
		/// needs a selected field in every case.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				switch (columnName)
				{
					case "ConstantValue":
						if (IsFreeText && ConstantValue == null)
							return ResourceService.GetTextResource("FieldIsRequired");
						break;

					case "SelectedDWField":
						if (IsFreeText && SelectedDWField == null && !IsIncomingInvoice)
							return ResourceService.GetTextResource("FieldIsRequired");
						break;

					case "DbLink":
						if (SelectedDWField == null)
							return ResourceService.GetTextResource("FieldIsRequired");
						break;

					default:
						break;
				}
				return null;
			}
		}

		/// <summary>
		/// The order matters: clearing SelectedDWField first nulls ConstantValue and, on incoming
		/// invoices, turns IsFreeText off. DWFieldName then clears the stored name, and the last
		/// assignment does nothing when the value is already null.
		/// </summary>
		public void Clear()
		{
			SelectedDWField = null;
			DWFieldName = null;
			ConstantValue = null;
		}

		/// <summary>
		/// Inverse of the ConstantValue setter, restoring a typed value from DbLink.ConstantText
		/// for free-text links only; date or number text that fails to parse leaves ConstantValue
		/// null.
		/// </summary>
		private void ParseFreeText()
		{
			if (!IsFreeText || DbLink.ConstantText == null)
				return;

			if (FieldType == DWFieldType.DT || FieldType == DWFieldType.Date)
			{
				DateTime dt;
				if (DateTime.TryParseExact(DbLink.ConstantText, DatePattern, CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt))
				{
					ConstantValue = dt;
				}
			}
			else if (FieldType == DWFieldType.Double || FieldType == DWFieldType.Int)
			{
				// Int fields are parsed as double too, e.g. "42" gives 42.0.
				double result = 0;

				// AllowDecimalPoint and AllowLeadingSign reject thousands separators, so
				// "1,000" is not parsed.
				if (double.TryParse(DbLink.ConstantText, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out result))
				{
					ConstantValue = result;
				}
			}
			else
			{
				bool boolValue;
				// bool.TryParse accepts "true" or "False" in any case; any other text such as
				// "abc" is kept as the string itself.
				if (bool.TryParse(DbLink.ConstantText, out boolValue))
				{
					ConstantValue = boolValue;
				}
				else
					ConstantValue = DbLink.ConstantText;
			}
		}

		/// <summary>
		/// string.Format uses the current culture. For example, Double 2.5 gives "2.500000" (or
		/// "2,500000" with a comma separator) and Int 3.0 gives "3". DT gives the short date and
		/// Date the general date and time.
		/// </summary>
		private string FormatConstantValueByDocuWareField()
		{
			switch (FieldType)
			{
				case DWFieldType.String:
				case DWFieldType.Char:
				case DWFieldType.Memo:
					return ConstantValue.ToString();
				case DWFieldType.Double:
					return string.Format("{0:0.000000}", ConstantValue);
				case DWFieldType.Int:
					return string.Format("{0:0}", ConstantValue);
				case DWFieldType.DT:
					return string.Format("{0:d}", ConstantValue);
				case DWFieldType.Date:
					return string.Format("{0:G}", ConstantValue);
				default:
					return ConstantValue.ToString();
			}
		}

		/// <summary>
		/// Picks the same numeric formats by runtime type, e.g. decimal 7 gives "7.000000" and int
		/// 7 gives "7"; strings and bools fall through to ToString.
		/// </summary>
		private string FormatConstantValueByConstantValueType()
		{
			var constantValueType = ConstantValue.GetType();

			if (typeof(decimal) == constantValueType || typeof(float) == constantValueType || typeof(double) == constantValueType)
				return string.Format("{0:0.000000}", ConstantValue);
			else if (typeof(int) == constantValueType || typeof(long) == constantValueType)
				return string.Format("{0:0}", ConstantValue);
			else if (typeof(DateTime) == constantValueType)
				return string.Format("{0:G}", ConstantValue);
			else
				return ConstantValue.ToString();
		}
	}
}
