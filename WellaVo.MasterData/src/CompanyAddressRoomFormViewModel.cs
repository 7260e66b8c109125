/*
 * Creates, edits or deletes a room of the company address passed in Parameters[0]. Availability is
 * stored on the entity as time-of-day values but edited through DateTime properties: InitModel
 * turns the stored times into DateTime values, and SaveChanges takes back only their time part. A
 * new room is added, a deleted one removed, and the entity is returned through ReturnValue.
 */
using System;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.MasterData
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class CompanyAddressRoomFormViewModel : FormViewModelBase<CompanyAddressRoom>
    {
        private string emptyObjectMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:EmptyFormMessage");
        private DateTime? availableFrom;
        private DateTime? availableTill;

        public DateTime? AvailableFrom
        {
            get => availableFrom;
            set
            {
                if (availableFrom == value)
                    return;
                availableFrom = value;
                OnPropertyChanged("AvailableFrom");
            }
        }

        public DateTime? AvailableTill
        {
            get => availableTill;
            set
            {
                if (availableTill == value)
                    return;
                availableTill = value;
                OnPropertyChanged("AvailableTill");
            }
        }

        public override void InitModel()
        {
            CompanyAddress address = (CompanyAddress)Parameters[0];

            if (DataAction == DataAction.New)
            {
                // A new room is linked to the address by both id and navigation property; its
                // availability stays empty.
                EditObject = new CompanyAddressRoom { CompanyAddressId = address.Id, CompanyAddress = address };
            }
            else
            {
                // Adding the stored TimeSpan to the default DateTime keeps the clock time on
                // DateTime.MinValue's day, so a stored 08:30 becomes DateTime.MinValue plus 8.5
                // hours.
                AvailableFrom = EditObject?.AvailableFrom.HasValue == true ? new DateTime() + EditObject.AvailableFrom.Value : (DateTime?)null;
                AvailableTill = EditObject?.AvailableTill.HasValue == true ? new DateTime() + EditObject.AvailableTill.Value : (DateTime?)null;
            }

            DialogResult = false;
            IsDetail = true;
        }

        public override void SaveChanges()
        {
            DialogResult = true;

            // TimeOfDay drops whatever date part the value holds, so only the clock time is
            // stored; null stays null.
            EditObject.AvailableFrom = AvailableFrom?.TimeOfDay;
            EditObject.AvailableTill = AvailableTill?.TimeOfDay;

            if (DataAction == DataAction.New)
            {
                DbContext.CompanyAddressRoom.Add(EditObject);
            }
            else if (DataAction == DataAction.Delete)
            {
                DbContext.CompanyAddressRoom.Remove(EditObject);
            }
            
            ReturnValue = EditObject;
        }

        protected override bool IsModelValid()
        {
            // Validation runs on the entity, whose availability times keep their previous values
            // until SaveChanges copies the edited ones in.
            return DbContext.Entry(EditObject).GetValidationResult().IsValid;
        }
    }
}
