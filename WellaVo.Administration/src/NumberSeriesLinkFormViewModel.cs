/*
 * Backs the dialog for a single NrSeriesLink. InitModel either creates a link tied to the series
 * id passed as the first parameter or loads the existing link by EditObjectId. SaveChanges then
 * adds the link to the context, removes it, or leaves it as it is.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NumberSeriesLinkFormViewModel : FormViewModelBase<NrSeriesLink>
    {
        public ObservableCollection<NrSeriesEntity> Entities
        {
            // Loads all entities again on every read and returns the context's local cache, so
            // each binding refresh queries the database.
            get
            {
                DbContext.NrSeriesEntity.Load();
                return DbContext.NrSeriesEntity.Local;
            }
        }

        public override void InitModel()
        {
            DialogResult = false;
            IsDetail = true;
            if (DataAction == DataAction.New)
            {
                EditObject = new NrSeriesLink {NrSeriesId = (int) Parameters[0]};
                return;
            }

            DbContext.NrSeriesLink.Load();
            // SingleOrDefault leaves EditObject null when no cached link has that id.
            EditObject = DbContext.NrSeriesLink.Local.SingleOrDefault(x => x.Id == EditObjectId);
        }

        public override void SaveChanges()
        {
            switch (DataAction)
            {
                case DataAction.New:
                    DbContext.NrSeriesLink.Add(EditObject);
                    break;

                case DataAction.Edit:
                    break;

                case DataAction.Delete:
                    DbContext.NrSeriesLink.Remove(EditObject);

                    break;
            }

            DialogResult = true;
        }

        protected override bool IsModelValid()
        {
            return DbContext.Entry(EditObject).GetValidationResult().IsValid;
        }
    }
}
