/*
 * Edit form for a setup entry whose name comes from the first parameter; the value is accepted
 * only when it is non-blank and shaped like an e-mail address.
 */
namespace WellaVo.Administration
{
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Text.RegularExpressions;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;

    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AdministratorEmailFormViewModel : FormViewModelBase<Setup>
    {
        public override void InitModel()
        {
            var resourceName = Parameters[0] as string;

            this.EditObject = DbContext.Setup.FirstOrDefault(x => string.Compare(resourceName, x.Name, ignoreCase: true) == 0);
        }

        protected override bool IsModelValid()
        {
            // The blank check runs first, which also keeps null away from Regex.IsMatch, since
            // that method throws on null.
            if (string.IsNullOrWhiteSpace(this.EditObject.Value))
            {
                return false;
            }
            else
            {
                Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.[\w\-]+)*\.(\w){2,})$");
                return regex.IsMatch(this.EditObject.Value);
            }
        }
    }
}
