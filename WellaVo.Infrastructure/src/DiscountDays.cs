/*
 * Holds one discount tier of a payment term: its percentage, its day count and the computed
 * deadline, with a short display string.
 */
using System;

namespace WellaVo.Infrastructure
{
    public class DiscountDays
    {
        public int Discount
        { get; set; }

        public DateTime Date
        { get; set; }

        public int Days
        { get; set; }
        public string ShortDate
        {
            get
            {
                return string.Format("{0}% - {1}", Discount, Date.ToShortDateString());
            }
        }
    }
}
