using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text;

namespace WellaVo.Data
{
    /// <summary>
    /// Base of the validated entities: the string indexer answers a view's IDataErrorInfo question
    /// for one property from its data annotations, and GetValueAsString lists the values for the
    /// error log.
    /// </summary>
    public abstract class EntityBase : IDataErrorInfo
    {
        [NotMapped]
        public string this[string columnName]
        {
            get
            {
                var property = this.GetType().GetProperty(columnName);
                if (property == null)
                {
                    return null;
                }

                var results = new System.Collections.Generic.List<ValidationResult>();
                var context = new ValidationContext(this) { MemberName = columnName };
                if (Validator.TryValidateProperty(property.GetValue(this), context, results))
                {
                    return null;
                }

                return string.Join(", ", results.Select(x => x.ErrorMessage));
            }
        }

        [NotMapped]
        public string Error
        {
            get
            {
                var results = new System.Collections.Generic.List<ValidationResult>();
                if (Validator.TryValidateObject(this, new ValidationContext(this), results, true))
                {
                    return null;
                }

                return string.Join(", ", results.Select(x => x.ErrorMessage));
            }
        }

        /// <summary>
        /// One "Name=Value" pair for each simple property, separated by "; ". Navigation
        /// properties and collections are left out.
        /// </summary>
        public string GetValueAsString()
        {
            var sb = new StringBuilder(this.GetType().Name);
            sb.Append(": ");
            foreach (var property in this.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                var type = property.PropertyType;
                if (!(type.IsValueType || type == typeof(string)))
                {
                    continue;
                }

                sb.Append(property.Name).Append('=').Append(property.GetValue(this)).Append("; ");
            }

            return sb.ToString();
        }
    }
}
