/*
 * A window that MEF creates anew for each import. The imported view model becomes its DataContext,
 * and ViewModel reads back null if another type is set.
 */
using System.ComponentModel.Composition;
using System.Data.Entity;

using WellaVo.Data.Models;
using WellaVo.Infrastructure;

using Telerik.Windows.Data;

using WPFLocalizeExtension.Extensions;

namespace WellaVo.Transport
{
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class DispositionForm : BaseWindow
	{
		public DispositionForm()
		{
			InitializeComponent();
		}

		[Import]
		public DispositionFormViewModel ViewModel
		{
			get { return DataContext as DispositionFormViewModel; }
			set { DataContext = value; }
		}
	}
}
