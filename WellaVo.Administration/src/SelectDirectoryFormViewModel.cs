/*
 * Binds EditObject to the Setup row whose Name matches the first parameter, ignoring case; it
 * overrides no fields, saving or validation.
 */
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SelectDirectoryFormViewModel : FormViewModelBase<Setup>
    {
        public override void InitModel()
        {
            var selectedItem = Parameters[0] as string;
            EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare(selectedItem, x.Name, true) == 0);
        }
    }
}
