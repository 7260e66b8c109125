/*
 * Prepares and saves one SkillType record for a form. InitModel builds a new SkillType numbered
 * one above the highest existing No, or else loads all skill types into the context and picks the
 * one matching EditObjectId. SaveChanges adds or removes the entity according to DataAction before
 * the base save. Any other action relies on the context tracking edits to the loaded entity.
 */
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using WellaVo.Infrastructure.MessageService;
using System.Windows;
using WellaVo.Data;
using Omu.ValueInjecter;
using Newtonsoft.Json;
using System.Data.Entity;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity.Core.Common;
using System.Linq.Expressions;
using System.Security;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SkillTypeFormViewModel : FormViewModelBase<SkillType>
    {
        public override void InitModel()
        {
            IsDetail = false;
            DialogResult = false;

            // Coalesce yields 0 on an empty table, so the first No is 1; a current maximum of 7
            // gives 8. The query runs for every action.
            var max = DbContext.Database.SqlQuery<int>("select coalesce(Max(No),0) from SkillType").First();

            if (DataAction == DataAction.Create)
            {
                EditObject = new SkillType 
                { 
                    No = max + 1
                };
            }
            else
            {
                DbContext.SkillType.Load();
                // This is null when no skill type has EditObjectId.
                EditObject = DbContext.SkillType.Local.SingleOrDefault(x => x.Id == EditObjectId);
            }
        }



        public override void SaveChanges()
        {
            switch (DataAction)
            {
                case DataAction.Create:
                    DbContext.SkillType.Add(EditObject);
                    break;
                case DataAction.Delete:
                    DbContext.SkillType.Remove(EditObject);
                    break;
                default:
                    break;
            }

            base.SaveChanges();
        }


        protected override bool IsModelValid()
        {
            // Both checks must pass: entity validation must succeed and DisableSave(false) must
            // return false.
            return DbContext.Entry(EditObject).GetValidationResult().IsValid && !DisableSave(false);
        }


    }
}
