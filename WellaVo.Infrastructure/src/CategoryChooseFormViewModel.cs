/*
 * Dialog view model that lets the user pick one Category of a given type. InitModel reads the
 * type, a header resource name and an optional list of category numbers to hide from Parameters,
 * then fills Categories and HeaderText. SaveChanges hands the selection back through ReturnValue
 * with DialogResult true. Validation requires a selection, both through IsModelValid and through
 * the IDataErrorInfo indexer.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Data.Models;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// NonShared makes the container create a new instance for each import, so one dialog's
    /// selection is not seen by another.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CategoryChooseFormViewModel : FormViewModelBase<Category>, IDataErrorInfo
    {
        private Category selectedCategory;
        private ObservableCollection<Category> categories;
        private string headerText;
        #region Public properties
        public Category SelectedCategory
        {
            get { return selectedCategory; }
            set
            {
                if (Equals(selectedCategory, value))
                {
                    return;
                }

                selectedCategory = value;
                OnPropertyChanged("Item");
                OnPropertyChanged("SelectedCategory");
            }
        }
        public ObservableCollection<Category> Categories
        {
            get { return categories; }
            set
            {
                if (Equals(categories, value))
                {
                    return;
                }

                categories = value;
                OnPropertyChanged("Categories");
            }
        }

        public string HeaderText
        {
            get { return headerText; }
            set
            {
                // The comparison is ordinal, so a change only in letter case still counts as a new
                // value.
                if (string.Equals(headerText, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                headerText = value;

                OnPropertyChanged("HeaderText");
            }
        } 
        #endregion Public properties

        #region Constructors
        public CategoryChooseFormViewModel()
        {

        } 
        #endregion Constructors

        #region IDataErrorInfo
        public string Error
        {
            get { return null; }
        }

        public string this[string columnName]
        {
            get
            {
                // Only SelectedCategory is validated; every other column, and a null column name,
                // report no error.
                if (columnName != null)
                {
                    if (columnName == "SelectedCategory" && SelectedCategory == null)
                    {
                        return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Required");
                    }
                }
                return null;
            }
        } 
        #endregion IDataErrorInfo

        public override void InitModel()
        {
            // Parameters[0] is cast directly and throws if it is not a CategoryTypeEnum; the other
            // two use 'as' and become null when they are of another type.
            var selectedType = (CategoryTypeEnum)Parameters[0];
            var headerResourceName = Parameters[1] as string;
            var itemsNoForRemoveList = Parameters[2] as System.Collections.Generic.List<int>;

            if (!string.IsNullOrWhiteSpace(headerResourceName))
            {
                // The name is appended to the resource path, e.g. "ChooseCategory" looks up
                // "WellaVo.Resources:Strings:ChooseCategory".
                HeaderText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:" + headerResourceName);
            }
            // Raised even when HeaderText was not set above, so the view re-reads the header.
            OnPropertyChanged(() => HeaderText);

            if (itemsNoForRemoveList != null)
            {
                // Keeps only items whose No is not in the list, e.g. excluding [2] from numbers 1,
                // 2 and 3 leaves 1 and 3.
                var items = CategoryEnums.GetCategoryTypeItems(selectedType).Where(x => !itemsNoForRemoveList.Contains(x.No));

                Categories = new ObservableCollection<Category>(items);
            }
            else
            {
                // With no exclusion list, the returned collection is used unfiltered.
                Categories = CategoryEnums.GetCategoryTypeItems(selectedType);
            }
        }

        protected override bool IsModelValid()
        {
            return SelectedCategory != null;
        }

        /// <summary>
        /// SaveChanges itself does not check SelectedCategory, so ReturnValue is null when nothing
        /// is selected.
        /// </summary>
        public override void SaveChanges()
        {
            ReturnValue = SelectedCategory;
            DialogResult = true;
        }
    }
}
