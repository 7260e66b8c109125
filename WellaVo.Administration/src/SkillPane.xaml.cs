/*
 * Document pane that MEF exports under the name SkillPane as one shared instance; its imported
 * view model is stored in DataContext and loads again on each activation.
 */
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;
using System.Windows;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for SkillPane.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("SkillPane")]
    public partial class SkillPane : DocumentPaneBase
    {
        public SkillPane()
        {
            InitializeComponent();                                
        }

        [Import]
        public SkillPaneViewModel ViewModel 
        {
            get { return DataContext as SkillPaneViewModel; }
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            // Needs MEF to have set ViewModel first; otherwise the getter returns null and this
            // call throws.
            ViewModel.LoadViewModel();
        }        
    }
}
