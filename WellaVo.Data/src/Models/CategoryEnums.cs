using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Linq;
using WPFLocalizeExtension.Engine;

namespace WellaVo.Data.Models
{
    /// <summary>
    /// Lookups of the Category table, where each category type holds its items numbered by No.
    /// The calls without a context read through a context of their own and keep what they read
    /// per database, so a fixed item such as the cash payment method is read once.
    /// </summary>
    public static class CategoryEnums
    {
        private static readonly ConcurrentDictionary<Tuple<string, int, int>, Category> Cache = new ConcurrentDictionary<Tuple<string, int, int>, Category>();

        public enum DOC_STATUS
        {
            Concept = 1,
            Booked = 2,
            Canceled = 3
        }

        public enum ItemCategoriesNo
        {
            Regular = 1
        }

        public enum MeasureUnitType
        {
            Time = 1
        }

        public enum SysCreditNoteStatus
        {
            Draft = 1,
            Sent = 2,
            SentToCdc = 3
        }

        public enum SysInvoiceStatus
        {
            Draft = 1,
            Sent = 2,
            Cancelled = 3,
            NoReceivable = 4
        }

        public enum SysPaymentMethod
        {
            Cash = PaymentMethodEnum.Cash
        }

        public enum WarehouseNoteTypeNo
        {
            GeneralIssue = (int)WarehouseOperationEnum.GoodsIssue
        }

        public static Category GetCategory(CategoryTypeEnum type, int no)
        {
            var key = Tuple.Create(WellaVoDbContext.ConnectionString, (int)type, no);
            return Cache.GetOrAdd(key, k =>
            {
                using (var context = new WellaVoDbContext())
                {
                    return GetCategory(context, type, no);
                }
            });
        }

        /// <summary>
        /// The first category of a type, for a type that holds one category (GoodType).
        /// </summary>
        public static Category GetCategory(CategoryTypeEnum type)
        {
            using (var context = new WellaVoDbContext())
            {
                return context.Category.Where(x => x.CategoryTypeId == (int)type).OrderBy(x => x.No).First();
            }
        }

        public static Category GetCategory(WellaVoDbContext context, CategoryTypeEnum type, int no)
        {
            return context.Category.Single(x => x.CategoryTypeId == (int)type && x.No == no);
        }

        public static Category GetCategoryById(int id)
        {
            using (var context = new WellaVoDbContext())
            {
                return context.Category.Single(x => x.Id == id);
            }
        }

        public static int GetCategoryTypeItemId(CategoryTypeEnum type, int no)
        {
            return GetCategory(type, no).Id;
        }

        public static ObservableCollection<Category> GetCategoryTypeItems(CategoryTypeEnum type)
        {
            using (var context = new WellaVoDbContext())
            {
                return GetCategoryTypeItems(context, type);
            }
        }

        public static ObservableCollection<Category> GetCategoryTypeItems(WellaVoDbContext context, CategoryTypeEnum type)
        {
            return new ObservableCollection<Category>(context.Category.Where(x => x.CategoryTypeId == (int)type).OrderBy(x => x.No).ToList());
        }

        /// <summary>
        /// The category's name in the language of the user interface: NameDe or NameBg where one
        /// is filled, else Name.
        /// </summary>
        public static string GetCategoryLocalizeText(Category category)
        {
            if (category == null)
            {
                return null;
            }

            var language = LocalizeDictionary.Instance.Culture.TwoLetterISOLanguageName;
            if (string.Equals(language, "bg", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrWhiteSpace(category.NameBg))
            {
                return category.NameBg;
            }

            if (string.Equals(language, "de", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrWhiteSpace(category.NameDe))
            {
                return category.NameDe;
            }

            return category.Name;
        }
    }
}
