/*
 * Extends the Company model with a Checked flag that raises change notification; NotMapped keeps
 * the class out of the Entity Framework model.
 */
namespace WellaVo.Infrastructure
{
	using WellaVo.Data;
	using WellaVo.Data.Models;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;

	[NotMapped]
	public class CompanyVM : Company
	{
		private bool _checked;
		public bool Checked
		{
			get { return _checked; }
			set
			{
				if (_checked == value)
					return;
				_checked = value;
				OnPropertyChanged("Checked");
			}
		}
	}
}
