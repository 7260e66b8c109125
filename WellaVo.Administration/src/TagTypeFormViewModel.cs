/*
 * Backs the modal tag-type form for creating, updating or deleting one TagType. InitModel runs
 * first and sets EditObject, either as a new numbered object or as the tracked row with
 * EditObjectId. SaveChanges then adds or removes that object before the base class saves.
 */
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;

using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Administration {
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TagTypeFormViewModel : FormViewModelBase<TagType> {
        public override void InitModel() {
            IsDetail = false;
            DialogResult = false;
            // coalesce turns an empty table's null maximum into 0, so the first tag type gets No
            // 1. If the highest No is 7, the new one gets 8.
            int maxTagTypeNo = DbContext.Database.SqlQuery<int>("select coalesce(Max(No),0) from TagType").First();
            if(DataAction == DataAction.Create) {
                EditObject = new TagType { No = maxTagTypeNo+1 };
                return;
            }
            // All tag types are loaded into the context, and the edited one is picked by Id. It
            // becomes null if none matches.
            DbContext.TagType.Load();
            EditObject = DbContext.TagType.Local
                .SingleOrDefault(x => x.Id == EditObjectId);
        }

        public override void SaveChanges() {
            // Update needs no case: EditObject was loaded through this DbContext, so it is already
            // tracked when the base save runs.
            switch(DataAction) {
                case DataAction.Create:
                    DbContext.TagType.Add(EditObject);
                    break;
                case DataAction.Delete:
                    DbContext.TagType.Remove(EditObject);
                    break;
            }
            base.SaveChanges();
        }
        protected override bool IsModelValid() {
            return DbContext.Entry(EditObject).GetValidationResult().IsValid && !DisableSave(false);
        }
    }
}
