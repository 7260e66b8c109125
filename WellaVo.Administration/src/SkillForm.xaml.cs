/*
 * WPF window that MEF exports as non-shared, so each import gets a new form, with the imported
 * SkillFormViewModel held as its DataContext so the XAML bindings resolve against it.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for SkillForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SkillForm : BaseWindow
    {
        public SkillForm()
        {
            InitializeComponent();
        }

        [Import]
        public SkillFormViewModel ViewModel 
        {
            get { return DataContext as SkillFormViewModel; }
            set { DataContext = value; }
        }
    }
}
