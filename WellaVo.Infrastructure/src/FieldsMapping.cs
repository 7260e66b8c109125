namespace WellaVo.Infrastructure
{
    using System.Collections.Generic;
    using WellaVo.Data.Models;
    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// The fields that a map's search looks in for one kind of map item, by their captions.
    /// </summary>
    public abstract class FieldsMapping
    {
        public List<string> Captions { get; } = new List<string>();
    }

    /// <summary>
    /// Vehicles are found by number plate and, where a driver is shown, by employee name; cash
    /// desks by device number.
    /// </summary>
    public class VehicleFieldsMapping : FieldsMapping
    {
        public VehicleFieldsMapping(VehicleCategoryEnum category, bool isCashDesk = false)
        {
            if (isCashDesk)
            {
                this.Captions.Add(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DeviceNo"));
                return;
            }

            this.Captions.Add(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberPlate"));
            if (category != VehicleCategoryEnum.Trailer)
            {
                this.Captions.Add(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Employee"));
            }
        }
    }
}
