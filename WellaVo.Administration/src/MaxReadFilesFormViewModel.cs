/*
 * Edits the Setup row named PaymentXml.MaxReadFiles as a whole number. InitModel finds the row by
 * a case-insensitive name match and parses its text into Value. SaveChanges writes Value back as
 * text before the base save, and IsModelValid accepts values from 0 to 100 inclusive.
 */
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class MaxReadFilesFormViewModel : FormViewModelBase<Setup>
    {
        private int value;

        /// <summary>
        /// Setting value
        /// </summary>
        public int Value
        {
            get
            {
                return value;
            }
            set
            {
                if (this.value == value)
                {
                    return;
                }
                this.value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        public override void InitModel()
        {
            EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare("PaymentXml.MaxReadFiles", x.Name, true) == 0);

            // Text that does not parse, such as "abc" or null, leaves Value unchanged, which is 0
            // on a new instance.
            if (int.TryParse(EditObject.Value, out int val))
            {
                Value = val;
            }
        }

        public override void SaveChanges()
        {
            EditObject.Value = Value.ToString();
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // Both ends are inclusive: 0 and 100 pass, while -1 and 101 fail.
            if (Value >= 0 && Value <= 100)
            {
                return true;
            }
            return false;
        }
    }
}
