using System.Windows;

namespace WellaVo.Data.Models
{
    /// <summary>
    /// Selects which category list a row belongs to. The numbers are stored values, so existing
    /// ones must keep their numbers, and new entries go at the end.
    /// </summary>
    public enum CategoryTypeEnum
    {
        Unknown = 0,
        InvoiceDeliveryMethod = 1,
        MeasureUnitType = 2,
        SalesItemCategory = 3,
        InvoiceStatus = 4,
        PaymentMethod = 5,
        GeofencingNotificationType = 6,
        GeofencingEventType = 7,
        CreditNoteDeliveryMethod = 8,
        CreditNoteStatus = 9,
        VehiclePurchaseMethod = 10,
        VehicleUsage = 11,
        VehicleCategory = 12,
        VehicleInsuranceType = 13,
        CashDeskUserStatus = 14,
        OfferStatus = 15,
        OrderStatus = 16,
        WarehouseGoodsNoteStatus = 17,
        WarehouseOperation = 18,
        CustomStatus = 19,
        TransportType = 20,
        ContractStatus = 21,
        PaymentType = 22,
        PaymentStatus = 23,
        MaritalStatus = 24,
        RelationshipDegree = 25,
        VehicleOwnerType = 26,
        VehicleCondition = 27,
        InteriorDecoration = 28,
        EngineType = 29,
        FuelType = 30,
        TransmissionType = 31,
        DriveAxleType = 32,
        RentPricePerTime = 33,
        TemplateType = 34,
        DiscountType = 35,
        DocuWareFieldType = 36,
        EventStatus = 37

    }
}
