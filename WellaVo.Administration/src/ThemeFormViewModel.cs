using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ThemeFormViewModel : FormViewModelBase<Themes>
    {
        /// <summary>
        /// The form opens in non-detail mode, and the dialog result stays false until a save sets
        /// it. A new theme is created; otherwise the theme with EditObjectId is loaded.
        /// </summary>
        public override void InitModel()
        {
            IsDetail = false;

            DialogResult = false;
            EditObject = DataAction == DataAction.New ? new Themes() : DbContext.Themes.Single(x => x.Id == EditObjectId);
        }

        public override void SaveChanges()
        {
            // Edit has no case here because the edited entity is assumed to be tracked already;
            // New and Delete have to attach or remove it before the base class saves.
            switch (DataAction)
            {
                case DataAction.New:
                    DbContext.Themes.Add(EditObject);
                    break;
                case DataAction.Delete:
                    DbContext.Themes.Remove(EditObject);
                    break;
            }

            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // Saving requires both Entity Framework validation of the entity and DisableSave
            // returning false.
            return DbContext.Entry(EditObject).GetValidationResult().IsValid && !DisableSave(false);
        }
    }
}
