/*
 * A dialog view model for adding, reading or deleting a tag. For Add it builds a new tag typed by
 * the TagType passed as the first element of Parameters; otherwise it loads the tag by Id.
 * SaveChanges stages the add or remove and then defers to the base save.
 */
using System.Linq;
using System.ComponentModel.Composition;
using System.Data.Entity;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Mvvm;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TagFormViewModel : FormViewModelBase<Tag>
    {
        public override void InitModel()
        {
            IsDetail = false;
            DialogResult = false;
            TagType tagType = ((object[])Parameters)[0] as TagType;
            if (DataAction == DataAction.Add)
            {
                EditObject = new Tag { TypeId = tagType.Id };
            }
            else
            {
                DbContext.Tag.Load();
                // Returns null when no tag has this Id.
                EditObject = DbContext.Tag.SingleOrDefault(x => x.Id == EditObjectId);
            }
        }

        public override void SaveChanges()
        {
            switch (DataAction)
            {
                case DataAction.Add:
                    DbContext.Tag.Add(EditObject);
                    break;
                case DataAction.Delete:
                    DbContext.Tag.Remove(EditObject);
                    break;
            }
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // Entity validation must pass and DisableSave must return false.
            return DbContext.Entry(EditObject).GetValidationResult().IsValid && !DisableSave(false);
        }
    }
}
