/*
 * Walks the logical tree under a root element and, for each RadSplitButton found, searches that
 * button's visual parent for editing controls. Those that are disabled or read-only get a
 * localized tooltip that still shows while the control is disabled. Disabled combo boxes, check
 * boxes, numeric up-downs and date pickers go through the generic SetToolTip helper. Watermark
 * text boxes and the currency control are chosen by IsReadOnly instead of IsEnabled. All of them
 * get the same resource string.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    public static class FormToolTipController
    {
        public static void AddToolTipOnDisabledControls(DependencyObject depObj)
        {
            IEnumerable<RadSplitButton> radSplitButtons = VisualAndLogicalTreeHelper.FindLogicalChildren<RadSplitButton>(depObj);

            // A null result from the finder ends the method, and no tooltips are set.
            if (radSplitButtons == null)
                return;

            foreach (var radSplitButton in radSplitButtons)
            {
                // The search scope for each split button is its visual parent, not depObj, so only
                // controls found under that container are touched.
                var parent = VisualTreeHelper.GetParent(radSplitButton);

                var radComboBoxes = VisualAndLogicalTreeHelper.FindLogicalChildren<RadComboBox>(parent);
                var radTextBoxes = VisualAndLogicalTreeHelper.FindLogicalChildren<RadWatermarkTextBox>(parent);
                var radCheckBoxes = VisualAndLogicalTreeHelper.FindLogicalChildren<CheckBox>(parent);
                var radCurrencies = VisualAndLogicalTreeHelper.FindLogicalChildren<CustomCurrencyControl>(parent);
                var radNumericUpDowns = VisualAndLogicalTreeHelper.FindLogicalChildren<RadNumericUpDown>(parent);
                var radDatePickers = VisualAndLogicalTreeHelper.FindLogicalChildren<RadDatePicker>(parent);

                SetToolTip<RadComboBox>(radComboBoxes);
                SetToolTip<CheckBox>(radCheckBoxes);
                SetToolTip<RadNumericUpDown>(radNumericUpDowns);
                SetToolTip<RadDatePicker>(radDatePickers);

                // Text boxes are picked by IsReadOnly, not IsEnabled, so a disabled but writable
                // text box gets no tooltip here.
                foreach (var radTextBox in radTextBoxes)
                {
                    if (radTextBox.IsReadOnly)
                    {
                        radTextBox.ToolTip = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:EditButtonToolTip");
                        // WPF normally suppresses tooltips on disabled elements, so ShowOnDisabled
                        // is needed for the hint to appear.
                        ToolTipService.SetShowOnDisabled(radTextBox, true);
                    }
                }

                // The currency control follows the same IsReadOnly rule as the text boxes.
                foreach (var radCurrency in radCurrencies)
                {
                    if (radCurrency.IsReadOnly)
                    {
                        radCurrency.ToolTip = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:EditButtonToolTip");
                        ToolTipService.SetShowOnDisabled(radCurrency, true);
                    }
                }
            }
        }

        /// <summary>
        /// Assigns the tooltip only to controls whose IsEnabled is false; enabled controls keep any
        /// tooltip they already had, and a null sequence is ignored.
        /// </summary>
        private static void SetToolTip<T>(IEnumerable<T> controls) where T : Control
        {
            if (controls == null)
                return;

            foreach (var radComboBox in controls)
            {
                if (!radComboBox.IsEnabled)
                {
                    radComboBox.ToolTip = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:EditButtonToolTip");
                    ToolTipService.SetShowOnDisabled(radComboBox, true);
                }
            }
        }
    }
}
