/*
 * Lets the user pick a category for a new custom status and hands the choice back to the caller
 * through an object the caller owns. InitModel resets DialogResult and fills CategoryList with the
 * custom-status category types. SaveChanges copies the Id of SelectedCategory into the Category
 * object passed as the first parameter. The pane's add command then reads that Id to open the
 * status form.
 */
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CustomStatusCategoryFormViewModel : FormViewModelBase<CustomStatus>
    {
        private Category selectedCategory;
        private ObservableCollection<Category> categoryList;

        public Category SelectedCategory
        {
            get { return selectedCategory; }
            set
            {
                if (Equals(selectedCategory, value))
                    return;

                selectedCategory = value;
                OnPropertyChanged(() => SelectedCategory);
            }
        }

        public ObservableCollection<Category> CategoryList
        {
            get { return categoryList; }
            set
            {
                if (Equals(categoryList, value))
                    return;

                categoryList = value;
                OnPropertyChanged(() => CategoryList);
            }
        }

        public override void InitModel()
        {
            DialogResult = false;
            IsDetail = false;

            using (var db = new WellaVoDbContext())
            {
                CategoryList = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.CustomStatusType);
            }
        }

        public override void SaveChanges()
        {
            // With no selection, DialogResult stays false and Parameters[0] is left untouched.
            if (SelectedCategory == null) return;

            DialogResult = true;

            // Parameters[0] must be a Category instance supplied by the caller; only its Id is
            // overwritten, so the caller sees the choice through its own reference.
            var category = (Category)Parameters[0];

            category.Id = SelectedCategory.Id;
        }
    }
}
