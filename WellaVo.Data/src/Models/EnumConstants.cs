/*
 * Gives named shortcuts to fixed Category values and lists, each fetched from CategoryEnums by a
 * CategoryTypeEnum and the number of a matching enum member. It also defines two small enums whose
 * members borrow their numbers from InvoiceStatusEnum and CreditNoteStatusEnum. Every property is
 * an expression-bodied getter, so each read calls CategoryEnums again instead of keeping a result
 * in this class; whether repeated reads return the same object depends on CategoryEnums.
 */
using System.Collections.ObjectModel;

namespace WellaVo.Data.Models
{
    /// <summary>
    /// The fixed categories that the code compares against, each read through CategoryEnums from
    /// its category type and number.
    /// </summary>
    public static class EnumConstants
    {
        /// <summary>
        /// Names only three invoice statuses, so casting InvoiceStatusEnum.Printed or Booked to
        /// this enum gives a value with no member name.
        /// </summary>
        public enum InvoiceStatus
        {
            Draft = InvoiceStatusEnum.Draft,
            Sent = InvoiceStatusEnum.Sent,
            Cancel = InvoiceStatusEnum.Cancelled
        }

        public enum CreditNoteStatus
        {
            Draft = CreditNoteStatusEnum.Draft,
            Sent = CreditNoteStatusEnum.Sent,
            /// <summary>
            /// Deposited carries CreditNoteStatusEnum.Booked's number, so a booked credit note
            /// reads back as Deposited through this enum.
            /// </summary>
            Deposited = CreditNoteStatusEnum.Booked
        }

        /// <summary>
        /// The cast turns the enum member into the plain number that GetCategory takes alongside
        /// the category type; the other shortcuts below follow the same pattern.
        /// </summary>
        public static Category Goods => CategoryEnums.GetCategory(CategoryTypeEnum.SalesItemCategory, (int)SaleItemCategoryEnum.Goods);

        public static Category ButtomUpDiscountType => CategoryEnums.GetCategory(CategoryTypeEnum.DiscountType, (int)DiscountTypeEnum.BottomUp);

        public static Category CashPaymentMethod => CategoryEnums.GetCategory(CategoryTypeEnum.PaymentMethod, (int)PaymentMethodEnum.Cash);

        public static Category CreditCardPaymentMethod => CategoryEnums.GetCategory(CategoryTypeEnum.PaymentMethod, (int)PaymentMethodEnum.CreditCard);

        public static Category InvoiceDraftStatus => CategoryEnums.GetCategory(CategoryTypeEnum.InvoiceStatus, (int)InvoiceStatusEnum.Draft);

        public static Category InvoicePrintedStatus => CategoryEnums.GetCategory(CategoryTypeEnum.InvoiceStatus, (int)InvoiceStatusEnum.Printed);

        public static Category InvoiceBookedStatus => CategoryEnums.GetCategory(CategoryTypeEnum.InvoiceStatus, (int)InvoiceStatusEnum.Booked);

        public static Category InvoiceCancelledStatus => CategoryEnums.GetCategory(CategoryTypeEnum.InvoiceStatus, (int)InvoiceStatusEnum.Cancelled);

        public static Category CreditNoteDraftStatus => CategoryEnums.GetCategory(CategoryTypeEnum.CreditNoteStatus, (int)CreditNoteStatusEnum.Draft);

        public static Category OfferDraftStatus => CategoryEnums.GetCategory(CategoryTypeEnum.OfferStatus, (int)OfferStatusEnum.Draft);

        public static Category OrderDraftStatus => CategoryEnums.GetCategory(CategoryTypeEnum.OrderStatus, (int)OrderStatusEnum.Draft);

        /// <summary>
        /// The import template for goods, that is for price lists.
        /// </summary>
        public static Category GoodsTemplateType => CategoryEnums.GetCategory(CategoryTypeEnum.TemplateType, (int)TemplateTypeEnum.PriceList);

        public static Category CompanyTemplateType => CategoryEnums.GetCategory(CategoryTypeEnum.TemplateType, (int)TemplateTypeEnum.Company);

        public static Category PaymentTemplateType => CategoryEnums.GetCategory(CategoryTypeEnum.TemplateType, (int)TemplateTypeEnum.Payment);

        public static Category AdditionalContactTemplateType => CategoryEnums.GetCategory(CategoryTypeEnum.TemplateType, (int)TemplateTypeEnum.AdditionalContact);

        /// <summary>
        /// Each read asks CategoryEnums for the collection again, so an edit to one returned
        /// collection shows on later reads only if CategoryEnums hands back that same instance.
        /// </summary>
        public static ObservableCollection<Category> TemplateTypes => CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.TemplateType);

        public static ObservableCollection<Category> DiscountTypes => CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.DiscountType);

        /// <summary>
        /// The DocuWare document types, numbered as DocuwareFieldsType.
        /// </summary>
        public static ObservableCollection<Category> DocumentTypes => CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.DocuWareFieldType);
    }
}
