/*
 * MEF creates this window anew for each import and injects its view model into ViewModel, which
 * only stores it as DataContext. The getter casts it back and gives null for any other type.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ContactSkillForm : BaseWindow
    {
        public ContactSkillForm()
        {
            this.InitializeComponent();
        }

        [Import]
        public ContactSkillFormViewModel ViewModel
        {
            get { return this.DataContext as ContactSkillFormViewModel; }
            set { this.DataContext = value; }
        }
    }
}
