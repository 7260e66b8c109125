/*
 * Holds a Name with an identity-generated integer key. Unlike its neighbouring models, it raises
 * no change notifications.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Data.Models
{
    public class CareGiverDetail
    {
        [Key()]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
