/*
 * Extends the Report model with a Checked flag that raises change notification; NotMapped keeps
 * the class out of the Entity Framework model.
 */
namespace WellaVo.Infrastructure
{
	using WellaVo.Data;
	using WellaVo.Data.Models;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;

	[NotMapped]
	public class ReportVM : Report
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

		/// <summary>
		/// Copies only Id, Name and Template; all other Report members keep their defaults.
		/// </summary>
		public ReportVM(Report report)
		{
			Id = report.Id;
			Name = report.Name;
			Template = report.Template;
		}
	}
}
