/*
 * Backs the dialog that creates, edits or deletes one Skill. InitModel sets EditObject, either as
 * a new Skill tied to the passed skill type or as the stored row matching EditObjectId.
 * SaveChanges adds or removes that entity in DbContext before the base save runs. IsModelValid
 * needs both Entity Framework validation and DisableSave(false) to allow saving.
 */
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SkillFormViewModel : FormViewModelBase<Skill>
    {
        public override void InitModel()
        {
            IsDetail = false;
            DialogResult = false;

            // For Create, the first parameter must be a SkillType, because its Id becomes the new
            // skill's TypeId.
            var skillType = Parameters[0] as SkillType;

            if (DataAction == DataAction.Create)
                EditObject = new Skill { TypeId = skillType.Id };
            else
            {
                DbContext.Skill.Load();
                // SingleOrDefault gives null when no row has EditObjectId.
                EditObject = DbContext.Skill.SingleOrDefault(x => x.Id == EditObjectId);
            }
        }

        /// <summary>
        /// Only Create and Delete change the set here; any other action relies on the entity loaded
        /// in InitModel from the same DbContext.
        /// </summary>
        public override void SaveChanges()
        {
            switch (DataAction)
            {
                case DataAction.Create:
                    DbContext.Skill.Add(EditObject);
                    break;

                case DataAction.Delete:
                    DbContext.Skill.Remove(EditObject);
                    break;
            }
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            return DbContext.Entry(EditObject).GetValidationResult().IsValid && !DisableSave(false);
        }
    }
}
