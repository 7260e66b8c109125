/*
 * Chooses the display template for a free-text field link: the checkbox template when its
 * ConstantValue is a bool, and otherwise the default template, which also covers null items and
 * null values.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace WellaVo.Infrastructure
{
    public class DWFreeTextDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultTempalte { get; set; }
        public DataTemplate CheckBoxTempalte { get; set; }        

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            ClassFieldsDescriptionDWFieldLinkVM link = item as ClassFieldsDescriptionDWFieldLinkVM;

            if (link == null || link.ConstantValue == null)
            {
                return DefaultTempalte;
            }

            // This is an exact type test, so a string such as "true" shows the default template.
            if (link.ConstantValue.GetType() == typeof(bool))
            {
                return CheckBoxTempalte;
            }

            return DefaultTempalte;
        }
    }
}
