/*
 * Describes a telematics status entity with a name, a nullable WPF color and a display value.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;

using WellaVo.Data;
using WellaVo.Data.Models;

namespace WellaVo.Infrastructure
{

    public class TelematicsStatus : EntityBase
    {
        [Required]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// [Required] on a nullable Color makes a null color fail validation even though the type
        /// allows it.
        /// </summary>
        [Required]
        public Color? Color
        {
            get;
            set;
        }

        [Required]
        public string DisplayValue
        {
            get;
            set;
        }
    }
}
