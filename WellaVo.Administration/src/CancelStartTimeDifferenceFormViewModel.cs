/*
 * Edit form for the fixed setup entry Booking.CancelStartTimeDifference, which stores an integer
 * as text. InitModel parses the stored text into Value, the view edits Value, and SaveChanges
 * writes it back as text before the base save.
 */
namespace WellaVo.Administration
{
    using System.ComponentModel.Composition;
    using System.Linq;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CancelStartTimeDifferenceFormViewModel : FormViewModelBase<Setup>
    {
        private int value;

        public int Value
        {
            get
            {
                return this.value;
            }

            set
            {
                if (this.value == value)
                {
                    return;
                }

                this.value = value;
                OnPropertyChanged("Value");
            }
        }

        public override void InitModel()
        {
            EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare("Booking.CancelStartTimeDifference", x.Name, ignoreCase: true) == 0);

            int iValue;

            // If the stored text is not an integer, Value stays 0, and IsModelValid rejects it
            // until a new number is entered.
            if (int.TryParse(EditObject.Value, out iValue))
            {
                Value = iValue;
            }
        }

        public override void SaveChanges()
        {
            EditObject.Value = Value.ToString();
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // Only strictly positive numbers pass: 15 is valid, while 0 and -5 are not.
            return Value > 0 ? true : false;
        }
    }
}
