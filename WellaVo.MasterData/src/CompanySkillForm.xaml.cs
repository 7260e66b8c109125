/*
 * A MEF-exported dialog window, built fresh for each import. Its imported view model becomes the
 * DataContext, and the ViewModel getter casts it back, giving null for any other type.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CompanySkillForm : BaseWindow
    {
        public CompanySkillForm()
        {
            this.InitializeComponent();
        }

        [Import]
        public CompanySkillFormViewModel ViewModel
        {
            get { return this.DataContext as CompanySkillFormViewModel; }
            set { this.DataContext = value; }
        }
    }
}
