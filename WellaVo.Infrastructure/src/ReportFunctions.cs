/*
 * Makes payment-term calculations available to Stimulsoft report expressions. Initialize registers
 * three functions under the "Payment Terms" category, and each one maps to a public static method
 * of this class that forwards to a PaymentTermsCalculator. The registered name and parameter types
 * must match the method's name and signature, because Stimulsoft calls the method on
 * typeof(ReportFunctions). Initialize has to run before reports that use these functions are
 * compiled.
 */
using System;
using System.Linq;
using WellaVo.Data.Models;
using Stimulsoft.Report.Dictionary;

namespace WellaVo.Infrastructure
{
    public static class ReportFunctions
    {
        /// <summary>
        /// This shared instance is created once during static initialization and is used by
        /// GetPaymentDays and GetSkontopz.
        /// </summary>
        private static PaymentTermsCalculator termsCalculator = new PaymentTermsCalculator();
        public static void Initialize()
        {
            // The arguments are, in order: category, function name, description, declaring type,
            // return type, return description, parameter types, parameter names and parameter
            // descriptions.
            StiFunctions.AddFunction("Payment Terms",
                                     "GetPaymentDays",
                                     "Get Payment Days",
                                     typeof(ReportFunctions),
                                     typeof(int),
                                     "Return Payment term",
                                     new Type[] { typeof(string) },
                                     new string[] { "PaymentCode"},
                                     new string[] { "Payment Code"});

            StiFunctions.AddFunction("Payment Terms",
                                     "GetSkontopz",
                                     "Discount percentage rate",
                                     typeof(ReportFunctions),
                                     typeof(int),
                                     "Return Discount percentage rate in %",
                                     new Type[] { typeof(string), typeof(DateTime)},
                                     new string[] { "paymentCode", "invoiceDate"},
                                     new string[] { "Payment Code", "Invoice Date"});

            StiFunctions.AddFunction("Payment Terms",
                                     "GetSkontotage",
                                     "Discounted payment term in days",
                                     typeof(ReportFunctions),
                                     typeof(int),
                                     "Return Discounted payment term in days",
                                     new Type[] { typeof(string), typeof(DateTime)},
                                     new string[] { "paymentCode", "invoiceDate"},
                                     new string[] { "Payment Code", "Invoice Date"});
        }

        /// <summary>
        /// A null or empty code returns 0 without calling the calculator.
        /// </summary>
        public static int GetPaymentDays(string paymentCode)
        {
            if (string.IsNullOrEmpty(paymentCode))
            {
                return 0;
            }

            return termsCalculator.GetNetDays(paymentCode);
        }

        /// <summary>
        /// Unlike GetPaymentDays, a null or empty code is passed straight to the calculator.
        /// </summary>
        public static int GetSkontopz(string paymentTermCode, DateTime invoiceDate)
        {
            // Discounts are looked up for the invoiceDate argument; only the
            // first discount is used and 0 is returned when there is none.
            var discount = termsCalculator.GetDiscounts(paymentTermCode, invoiceDate).FirstOrDefault();
            if (discount == null)
            {
                return 0;
            }

            return discount.Discount;
        }

        public static int GetSkontotage(string paymentTermCode, DateTime invoiceDate)
        {
            // This method creates its own calculator on each call instead of using the shared
            // termsCalculator field.
            PaymentTermsCalculator td = new PaymentTermsCalculator();
            // Like GetSkontopz, this evaluates against the invoice date and returns the days of
            // the first discount, or 0.
            var discount = td.GetDiscounts(paymentTermCode, invoiceDate).FirstOrDefault();
            if(discount == null)
            {
                return 0;
            }

            // For example, if the first discount allows 10 days, the function returns 10.
            return discount.Days;
        }
    }
}
