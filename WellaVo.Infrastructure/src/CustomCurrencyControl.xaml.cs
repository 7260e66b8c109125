/*
 * Holds the bindable settings of a currency entry control whose layout is defined in its XAML.
 * Every setting is a dependency property paired with a CLR wrapper that only calls GetValue or
 * SetValue, so bindings, styles and code all read and write one stored value. None of them has a
 * change callback, coercion or validation, so values pass through unchecked. The class keeps no
 * other state.
 */
using WellaVo.Data.Models;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Interaction logic for CustomCurrencyControl.xaml
    /// </summary>
    public partial class CustomCurrencyControl : UserControl
    {
        #region Dependency Properties

        /// <summary>
        /// Every registration uses AffectsRender, so changing any of these values invalidates the
        /// control's rendering. The registered name must stay equal to its wrapper property's name,
        /// since XAML and bindings find the property by that name.
        /// </summary>
        public static readonly DependencyProperty CurrencySymbolProperty =
            DependencyProperty.Register(
                "CurrencySymbol",
                typeof(string),
                typeof(CustomCurrencyControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The null default means no amount is set, and nothing in this class clamps the amount to
        /// Minimum.
        /// </summary>
        public static readonly DependencyProperty CurrencyAmmountProperty =
            DependencyProperty.Register(
                "CurrencyAmmount",
                typeof(decimal?),
                typeof(CustomCurrencyControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(
                "IsReadOnly",
                typeof(bool),
                typeof(CustomCurrencyControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty DisplayComboBoxProperty =
            DependencyProperty.Register(
                "DisplayComboBox",
                typeof(bool),
                typeof(CustomCurrencyControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The default is null rather than an empty collection, so consumers must allow for there
        /// being no list; nothing in this class ties SelectedCurrencyId to an entry in it.
        /// </summary>
        public static readonly DependencyProperty CurrencyListProperty =
            DependencyProperty.Register(
                "CurrencyList",
                typeof(ObservableCollection<Currency>),
                typeof(CustomCurrencyControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty SelectedCurrencyIdProperty =
            DependencyProperty.Register(
                "SelectedCurrencyId",
                typeof(int?),
                typeof(CustomCurrencyControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The default is read from CurrentCulture once, when the class's static fields are
        /// initialised, so a later change to the thread culture does not alter it.
        /// </summary>
        public static readonly DependencyProperty CultureProperty =
            DependencyProperty.Register(
                "Culture",
                typeof(string),
                typeof(CustomCurrencyControl),
                new FrameworkPropertyMetadata(System.Globalization.CultureInfo.CurrentCulture.Name, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register(
                "Mask",
                typeof(string),
                typeof(CustomCurrencyControl),
                new FrameworkPropertyMetadata("#6.2", FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// With decimal.MinValue as the default, the amount has no practical lower bound until a
        /// caller sets one.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(
                "Minimum",
                typeof(decimal),
                typeof(CustomCurrencyControl),
                new FrameworkPropertyMetadata(decimal.MinValue, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Brushes.Black is a shared frozen brush, so it can serve as the default across all
        /// instances and threads.
        /// </summary>
        public static readonly DependencyProperty ForegroundCurrencySymbolProperty =
            DependencyProperty.Register(
                "ForegroundCurrencySymbol",
                typeof(Brush),
                typeof(CustomCurrencyControl),
                new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty TextSelectionProperty =
            DependencyProperty.Register(
                "TextSelection",
                typeof(SelectionOnFocus),
                typeof(CustomCurrencyControl),
                new FrameworkPropertyMetadata(SelectionOnFocus.DefaultSelectAll, FrameworkPropertyMetadataOptions.AffectsRender));

        #endregion Dependency Properties

        public CustomCurrencyControl()
        {
            // Loads the XAML-defined content; named elements from the markup can only be used
            // after this call.
            InitializeComponent();
        }

        /// <summary>
        /// Each wrapper casts the boxed stored value. SetValue rejects a value whose type does not
        /// match the registered type, so bindings must supply that type.
        /// </summary>
        public SelectionOnFocus TextSelection { get => (SelectionOnFocus)GetValue(TextSelectionProperty); set => SetValue(TextSelectionProperty, value); }
        public Brush ForegroundCurrencySymbol { get => (Brush)GetValue(ForegroundCurrencySymbolProperty); set => SetValue(ForegroundCurrencySymbolProperty, value); }
        public decimal Minimum { get => (decimal)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }
        public string Culture { get => (string)GetValue(CultureProperty); set => SetValue(CultureProperty, value); }
        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        public string CurrencySymbol { get => (string)GetValue(CurrencySymbolProperty); set => SetValue(CurrencySymbolProperty, value); }
        /// <summary>
        /// GetValue returns either null or a boxed decimal here, and both cast cleanly to decimal?.
        /// </summary>
        public decimal? CurrencyAmmount { get => (decimal?)GetValue(CurrencyAmmountProperty); set => SetValue(CurrencyAmmountProperty, value); }
        public int? SelectedCurrencyId { get => (int?)GetValue(SelectedCurrencyIdProperty); set => SetValue(SelectedCurrencyIdProperty, value); }
        public bool DisplayComboBox { get => (bool)GetValue(DisplayComboBoxProperty); set => SetValue(DisplayComboBoxProperty, value); }
        public ObservableCollection<Currency> CurrencyList { get => (ObservableCollection<Currency>)GetValue(CurrencyListProperty); set => SetValue(CurrencyListProperty, value); }
    }
}
