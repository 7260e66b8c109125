namespace WellaVo.Data.Models
{
    /// <summary>
    /// The payment methods under the names the vehicle documents use; each is the number of the
    /// same category in PaymentMethodEnum.
    /// </summary>
    public enum Payment_Method
    {
        DIRECT_DEPOSIT = PaymentMethodEnum.BankTransfer
    }
}
