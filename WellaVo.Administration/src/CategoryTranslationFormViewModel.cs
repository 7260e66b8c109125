/*
 * Form view model for categories: it loads every stored category into the context and exposes the
 * context's Local view as the Categories list.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class CategoryTranslationFormViewModel : FormViewModelBase<Category>
    {
        private ObservableCollection<Category> categories;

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
                OnPropertyChanged(() => Categories);
            }
        }
        public override void InitModel()
        {
            // Loading first fills Local with all stored categories; Local also reflects entities
            // added or removed later in this context.
            this.DbContext.Category.Load();
            Categories = this.DbContext.Category.Local;
        }

        protected override bool IsModelValid()
        {
            // Adds no check of its own and defers entirely to the base validation.
            return base.IsModelValid();
        }
    }
}
