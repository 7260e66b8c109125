/*
 * Lets a dialog choose one of the service-item categories and writes the chosen category's Id into
 * the Category object passed as the first parameter, so the caller sees the choice through that
 * shared object. InitModel fills CategoryList and sets DialogResult to false. SaveChanges sets
 * DialogResult to true only once a category is selected.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Sales
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ItemCategoryFormViewModel : FormViewModelBase<Item>
    {
        private Category _selectedCategory;
        private ObservableCollection<Category> _categoryList;

        public ItemCategoryFormViewModel()
        {
        }

        public Category SelectedCategory
        {
            get { return _selectedCategory; }
            set
            {
                // Assigning the same or an equal value again returns early, so no change
                // notification is raised.
                if (Equals(_selectedCategory, value)) return;
                _selectedCategory = value;
                OnPropertyChanged("SelectedCategory");
            }
        }

        public ObservableCollection<Category> CategoryList
        {
            get { return _categoryList; }
            set
            {
                if (Equals(_categoryList, value)) return;
                _categoryList = value;
                OnPropertyChanged("CategoryList");
            }
        }

        public override void InitModel()
        {
            DialogResult = false;
            using (var context = new WellaVoDbContext())
            {
                CategoryList = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.ServiceItem);
            }
        }

        public override void SaveChanges()
        {
            // With nothing selected, the parameter is left untouched and DialogResult keeps the
            // false set in InitModel.
            if (SelectedCategory == null) return;

            ((Category)Parameters[0]).Id = SelectedCategory.Id;
            DialogResult = true;
        }
    }
}
