/*
 * Picks the editing template for a free-text field link and also configures the link for that
 * template by setting its number mask, text alignment, date input mode or default constant value.
 * For incoming invoices the choice follows the CLR type of a database column; otherwise it follows
 * the DocuWare field type. The three templates come from settable properties, and whenever no
 * specific template applies, the base selector's result is used.
 */
using WellaVo.Data.Models;
using DocuWare.Platform.ServerClient;
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using WellaVo.Resources;

namespace WellaVo.Infrastructure
{
    public class DWFreeTextDataEditTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DateTypeTemplate { get; set; }
        public DataTemplate NumberTypeTempalte { get; set; }
        public DataTemplate CheckBoxTempalte { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var link = item as ClassFieldsDescriptionDWFieldLinkVM;
            // Items that are not links, or links that are not free text, get the base template.
            if (link == null || !link.IsFreeText)
            {
                return base.SelectTemplate(item, container);
            }
            // IsFreeText is already true here, so only IsIncomingInvoice decides which path is
            // taken.
            if (link.IsFreeText && link.IsIncomingInvoice)
            {
                return DataTemplateFromDatabaseColumn(item, container, link);
            }
            else
            {
                return DataTempalteFromDocuwareType(item, container, link);
            }
        }

        /// <summary>
        /// Resolves the column's CLR type from PropertyName and the link's Properties, then maps it
        /// to a template; a blank name or an unresolved type gets the base template.
        /// </summary>
        private DataTemplate DataTemplateFromDatabaseColumn(object item, DependencyObject container, ClassFieldsDescriptionDWFieldLinkVM link)
        {
            if (string.IsNullOrWhiteSpace(link.PropertyName))
            {
                return base.SelectTemplate(item, container);
            }

            var type = DocuWareImportFile.GetFieldType(link.PropertyName, link.Properties);
            if (type == null)
            {
                return base.SelectTemplate(item, container);
            }

            // A string column reaches the final base-template return at the end of this method.
            if (typeof(string) == type)
            {
                base.SelectTemplate(item, container);
            }
            else if (typeof(decimal) == type || typeof(float) == type || typeof(double) == type)
            {
                // Floating types use the same mask as DocuWare Decimal fields, and integers set
                // the mask to null, so a link reused after a decimal field does not keep the old
                // mask.
                link.NumberMask = "#12.6";
                link.TextAlignment = TextAlignment.Right;
                return NumberTypeTempalte;
            }
            else if (typeof(int) == type || typeof(long) == type)
            {
                link.NumberMask = null;
                link.TextAlignment = TextAlignment.Right;
                return NumberTypeTempalte;
            }
            else if (typeof(DateTime) == type)
            {
                // A DateTime column always gets the date-and-time picker, because a CLR type
                // cannot separate date-only values.
                link.DateTimeInputMode = InputMode.DateTimePicker;
                return DateTypeTemplate;
            }
            else if (typeof(bool) == type)
            {
                // Only a null value is defaulted, so an existing choice is kept; a bool value also
                // makes DWFreeTextDataTemplateSelector show its checkbox template.
                if (link.ConstantValue == null)
                {
                    link.ConstantValue = false;
                }
                return CheckBoxTempalte;
            }
            return base.SelectTemplate(item, container);
        }

        /// <summary>
        /// Requires a selected DocuWare field with a non-blank Type string, but the switch below
        /// reads link.FieldType.
        /// </summary>
        private DataTemplate DataTempalteFromDocuwareType(object item, DependencyObject container, ClassFieldsDescriptionDWFieldLinkVM link)
        {
            if (link.SelectedDWField == null || String.IsNullOrWhiteSpace(link.SelectedDWField.Type))
            {
                return base.SelectTemplate(item, container);
            }

            switch (link.FieldType)
            {
                // Text-like fields use the default template without changing the mask or
                // alignment.
                case DWFieldType.Text:
                case DWFieldType.Memo:
                case DWFieldType.Keywords:
                    return base.SelectTemplate(item, container);

                case DWFieldType.Decimal:
                    link.NumberMask = "#12.6";
                    link.TextAlignment = TextAlignment.Right;
                    return NumberTypeTempalte;

                case DWFieldType.Int:
                    link.NumberMask = null;
                    link.TextAlignment = TextAlignment.Right;
                    return NumberTypeTempalte;

                // Date fields get a date-only picker, while DateTime fields get the date-and-time
                // picker.
                case DWFieldType.Date:
                    link.DateTimeInputMode = InputMode.DatePicker;
                    return DateTypeTemplate;

                case DWFieldType.DateTime:
                    link.DateTimeInputMode = InputMode.DateTimePicker;
                    return DateTypeTemplate;

                default:
                    return base.SelectTemplate(item, container);
            }
        } 
        
    }
}
