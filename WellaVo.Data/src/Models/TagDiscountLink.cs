/*
 * Entity linking a tag and tag type to a company with a discount value and a non-empty level text,
 * with its rules enforced through data annotations.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DataAnnotationsExtensions;
using Newtonsoft.Json;

namespace WellaVo.Data.Models
{
    public class TagDiscountLink : EntityBase
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// Min(1) rejects the default 0, which Required alone would accept for an int.
        /// </summary>
        [Min(1)]
        [Required]
        public int TagId { get; set; }

        public virtual Tag Tag { get; set; }

        [Required]
        [Min(1)]
        public int TagTypeId { get; set; }

        public virtual TagType TagType { get; set; }
        
        [MaxLength(1000)]
        [Required(AllowEmptyStrings = false)]
        public string Level { get; set; }        
        
        [Required]
        public int CompanyId { get; set; }

        public virtual Company Company { get; set; }

        public double Discount { get; set; }

        /// <summary>
        /// Generated new for each instance and excluded from both the database and JSON.
        /// </summary>
        [JsonIgnore]
        [NotMapped]
        public Guid ResourceGuid { get; private set; } = Guid.NewGuid();
    }
}
