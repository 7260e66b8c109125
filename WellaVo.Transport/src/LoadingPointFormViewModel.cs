/*
 * Supplies the edit form for a single LoadingPoint. InitModel creates a new entity or loads the
 * existing one by EditObjectId. SaveChanges adds or removes it in the context according to
 * DataAction, then hands off to the base save. Validity comes from Entity Framework validation of
 * that entity.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Data.Entity;
using System.Globalization;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Transport
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class LoadingPointFormViewModel : FormViewModelBase <LoadingPoint>
    {
        public ObservableCollection <Country> CountryList
        {
            get
            {
                // Every read runs the query again, loading countries with favourites first and
                // then by name, and wraps the context's Local view in a new collection.
                DbContext.Country.OrderByDescending(x => x.IsFavorite).ThenBy(x => x.Name).Load();
                return new ObservableCollection<Country>(DbContext.Country.Local);
            }
        }

        public String Culture
        {
            get { return CultureInfo.CurrentCulture.Name;}
        }

        public override void InitModel()
        {
            // Single throws if no LoadingPoint has EditObjectId.
            EditObject = DataAction == DataAction.Create ? new LoadingPoint() : DbContext.LoadingPoint.Single(x => x.Id == EditObjectId);

        }

        public override void SaveChanges()
        {
            if (DataAction == DataAction.Create) DbContext.LoadingPoint.Add(EditObject);
            if (DataAction == DataAction.Delete) DbContext.LoadingPoint.Remove(EditObject);
            
            // For any other action, the changes to the tracked entity loaded in InitModel are what
            // get saved.
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            var validationResult = DbContext.Entry(EditObject).GetValidationResult();
            
            return validationResult.IsValid;
        }
    }
}
