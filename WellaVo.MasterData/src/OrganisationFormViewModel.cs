/*
 * Drives the organisation edit form and its link to the company's school records, all through one
 * shared DbContext. InitModel marks new companies as organisations, picks the current school and
 * decides whether history can be shown. The two school commands open SchoolForm dialogs on that
 * same context, so school changes go out with the company. The history command's enabled state
 * follows EnableSchoolHistory.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class OrganisationFormViewModel : CompanyOnlyFormViewModelBase
    {
        #region Properties & Fields

        private DelegateCommand _editSchool;
        public DelegateCommand EditSchoolCommand
        {
            get { return _editSchool; }
            set
            {
                if (Equals(_editSchool, value))
                    return;
                _editSchool = value;
                OnPropertyChanged("EditSchoolCommand");
            }
        }

        private DelegateCommand _displaySchoolHistory;
        public DelegateCommand DisplaySchoolHistory
        {
            get { return _displaySchoolHistory; }
            set
            {
                if (Equals(_displaySchoolHistory, value))
                    return;
                _displaySchoolHistory = value;
                OnPropertyChanged("DisplaySchoolHistory");
            }
        }
        private bool enableSchoolHistory;
        public bool EnableSchoolHistory
        {
            get { return enableSchoolHistory; }
            set
            {
                if (enableSchoolHistory == value)
                    return;
                enableSchoolHistory = value;
                OnPropertyChanged("EnableSchoolHistory");
                // Refreshes the history command so its button follows this flag.
                // DisplaySchoolHistory must already exist here, which the constructor ensures
                // before InitModel sets the flag.
                DisplaySchoolHistory.RaiseCanExecuteChanged();
            }
        }
        private School _school;
        public School School
        {
            get { return _school; }
            set
            {
                if (Equals(_school, value))
                    return;
                _school = value;
                OnPropertyChanged("School");
            }
        }

        #endregion

        public OrganisationFormViewModel()
        {
            EditSchoolCommand = new DelegateCommand(OnEditSchoolCommand);
            // The can-execute lambda reads EnableSchoolHistory on each query, so it stays current
            // only through the setter's RaiseCanExecuteChanged.
            DisplaySchoolHistory = new DelegateCommand(OnDisplaySchoolHistory, () => EnableSchoolHistory);
        }

        public override void InitModel()
        {
            base.InitModel();
            if (DataAction == DataAction.Add)
                EditObject.IsOrganisation = true;
            EnableSchoolHistory = School?.CompanyId != 0 && DbContext.School.Where(x => x.CompanyId == Company.Id).ToList().Count > 0;
            // Among this company's schools whose ThruDate is null or not after today, this takes
            // the one with the latest FromDate. With none, a new empty School is used, so School
            // is never null afterwards.
            School = DbContext.School.ToList().Where(x => x.CompanyId == Company.Id && (x.ThruDate == null || x.ThruDate <= DateTime.Today)).OrderByDescending(x => x.FromDate).FirstOrDefault() ?? new School();
        }

        public override void SaveChanges()
        {
            if (Contact.Id == 0)
                DbContext.CompanyContact.Add(Contact);
            // The Local check stops a second Add when MainContact is already tracked as added, for
            // instance when it is the same object as Contact added just above.
            if (MainContact.Id == 0 && !DbContext.CompanyContact.Local.Contains(MainContact))
                DbContext.CompanyContact.Add(MainContact);
            base.SaveChanges();
        }

        private void OnEditSchoolCommand()
        {
            var form = new FormController<School, SchoolForm>(School, DataAction.Edit, DbContext, Company.Id, Currency);
            form.ShowDialog();
            // Counts from Local, so a school added in the dialog but not yet saved already enables
            // history.
            var list = DbContext.School.Local.Where(x => x.CompanyId == Company.Id).ToList();
            EnableSchoolHistory = list.Count > 0;
        }

        private void OnDisplaySchoolHistory()
        {
            var form = new FormController<School, SchoolForm>(School, DataAction.History, DbContext, Company.Id, Currency);
            form.ShowDialog();
        }

    }
}
