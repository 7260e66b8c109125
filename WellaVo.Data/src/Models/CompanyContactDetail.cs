/*
 * Contact record for a company whose data annotations mark Id as the key and cap the length of
 * most strings.
 */
using System.ComponentModel.DataAnnotations;

namespace WellaVo.Data.Models
{
    public class CompanyContactDetail
    {
        [Key]
        public int Id { get; set; }

        [MaxLength(50)]
        public string Name { get; set; }

        [MaxLength(100)]
        public string Email { get; set; }

        [MaxLength(100)]
        public string Fax { get; set; }

        [MaxLength(3)]
        public string CurrencyCode { get; set; }

        /// <summary>
        /// Only a minimum of two characters is set here, so longer codes still pass validation.
        /// </summary>
        [MinLength(2)]
        public string LanguageCode { get; set; }

        [MaxLength(250)]
        public string BillingEmail { get; set; }

        [MaxLength(250)]
        public string CCEmail { get; set; }
    }
}
