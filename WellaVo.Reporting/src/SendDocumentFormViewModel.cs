/*
 * View model for choosing which reports to send. InitModel loads the reports linked to a named
 * report context into Reports, and the save command returns the checked ones. Callers must set
 * DbContext and Parameters before calling InitModel, and the first parameter must be the context
 * name. If nothing is checked, the save command shows an alert and the window stays open.
 * Otherwise it stores the checked reports in ReturnResult and then runs CloseAction. Each property
 * setter ignores an equal value and otherwise raises PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Reporting
{
	[PartCreationPolicy(CreationPolicy.NonShared)]
	[Export]
	public class SendDocumentFormViewModel : INotifyPropertyChanged
	{
		private ICommand _saveCommand;
		private WellaVoDbContext _dbContext;
		private object[] _parameters;
		private Action _closeAction;
		private IEnumerable<Report> _returnResult;
		private ObservableCollection<ReportVM> _reports = new ObservableCollection<ReportVM>();

		public SendDocumentFormViewModel()
		{
			SaveCommand = new DelegateCommand(OkCommandExecute);
		}

		public ICommand SaveCommand
		{
			get
			{
				return _saveCommand;
			}
			set
			{
				if (Equals(_saveCommand, value))
				{
					return;
				}

				_saveCommand = value;
				OnPropertyChanged("SaveCommand");
			}
		}

		public WellaVoDbContext DbContext
		{
			get
			{
				return _dbContext;
			}
			set
			{
				if (Equals(_dbContext, value))
				{
					return;
				}

				_dbContext = value;
				OnPropertyChanged("DbContext");
			}
		}

		public object[] Parameters
		{
			get
			{
				return _parameters;
			}
			set
			{
				if (Equals(_parameters, value))
				{
					return;
				}

				_parameters = value;
				OnPropertyChanged("Parameters");
			}
		}

		public Action CloseAction
		{
			get
			{
				return _closeAction;
			}
			set
			{
				if (Equals(_closeAction, value))
				{
					return;
				}

				_closeAction = value;
				OnPropertyChanged("CloseAction");
			}
		}

		public IEnumerable<Report> ReturnResult
		{
			get
			{
				return _returnResult;
			}
			set
			{
				if (Equals(_returnResult, value))
				{
					return;
				}

				_returnResult = value;
				OnPropertyChanged("ReturnResult");
			}
		}

		public ObservableCollection<ReportVM> Reports
		{
			get
			{
				return _reports;
			}
			set
			{
				if (Equals(_reports, value))
				{
					return;
				}

				_reports = value;
				OnPropertyChanged("Reports");
			}
		}
		public void InitModel()
		{
			// Parameters[0] must be a string that names the report context, or the cast throws.
			var reportContextName = (string)Parameters[0];
			// Names match without regard to case, so "Sales" and "SALES" find the same context;
			// when nothing matches, no reports load.
			var reportContext = DbContext.ReportContext.FirstOrDefault(x => x.Name.Equals(reportContextName, StringComparison.OrdinalIgnoreCase));
			if(reportContext != null)
			{
				// The link rows are first read into a list of report ids, which the next query
				// tests with Contains.
				var reportContextLinks = DbContext.ReportContextLink.Where(x => x.ReportContextId == reportContext.Id).Select(x => x.ReportId).ToList();
				var reports = DbContext.Report.Where(x => reportContextLinks.Contains(x.Id)).ToList();
				foreach(var item in reports)
				{
					var reportVM = new ReportVM(item);
					// New items are added after any that Reports already holds.
					Reports.Add(reportVM);
				}
			}
		}

		private bool IsModelValid()
		{
			// At least one report must be checked; the alert text comes from the localized
			// SelectReportMessage resource.
			var valid = Reports.Any(x => x.Checked);
			if (!valid)
			{
				MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SelectReportMessage", null, null));
			}

			return valid;
		}

		private void OkCommandExecute()
		{
			if(!IsModelValid())
			{
				return;
			}

			// A copied list is stored, so checking or unchecking reports later does not change the
			// result.
			ReturnResult = Reports.Where(x => x.Checked).ToList();

			if(CloseAction != null)
			{
				CloseAction();
			}
		}

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged(string propertyName)
		{
			// Copying the handler to a local means that removing the last subscriber between the
			// null check and the call cannot cause a null reference.
			var handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
