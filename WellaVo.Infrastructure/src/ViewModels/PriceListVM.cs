/*
 * Adds an IsActive flag with change notification to a price list. Two view models count as equal
 * when their Ids match.
 */
using WellaVo.Data.Models;
using System.ComponentModel.DataAnnotations.Schema;

namespace WellaVo.Infrastructure.ViewModels
{
    [NotMapped]
    public class PriceListVM : PriceList
    {
        private bool _isActive;

        public bool IsActive
        {
            get { return _isActive; }
            set 
            { 
                if (_isActive == value) 
                { 
                    return; 
                }
                _isActive = value; 
                OnPropertyChanged(nameof(IsActive)); 
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (!(obj is PriceListVM vm))
            {
                return false;
            }

            // Two distinct instances with the same Id compare equal, even if their other fields
            // differ.
            if (Id == vm.Id)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // The hash code comes from the base type, not from Id.
            return base.GetHashCode();
        }
    }
}
