/*
 * Backs the school dialog, which either edits one School or, when read-only, pages through a
 * company's school records. InitModel takes the company id from Parameters[0]. In read-only mode
 * it loads that company's schools oldest first, and the previous and next commands step Position
 * through them, showing each record in School. SaveChanges stores an edit as a record starting
 * today and, when it adds one, ends the company's open record the day before.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Linq;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using System.Data.Entity;

namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SchoolFormViewModel : FormViewModelBase<School>
    {
        #region range slider

        /// <summary>
        /// The current company's records ordered by FromDate, filled only in read-only mode.
        /// Position indexes into this list.
        /// </summary>
        private List<School> history;

        private int position;
        public int Position
        {
            get { return position; }
            set
            {
                if (position == value)
                    return;
                // Both commands' can-execute rules read Position, so they are re-queried after
                // each change. In read-only mode they exist by then, because InitModel creates
                // them before it sets Position.
                SetProperty(ref position, value);
                ((DelegateCommand)PrevRecordCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)NextRecordCommand).RaiseCanExecuteChanged();
            }
        }

        private ICommand _nextRecordCommand;
        public ICommand NextRecordCommand
        {
            get { return _nextRecordCommand; }
            set
            {
                if (Equals(_nextRecordCommand, value))
                    return;
                _nextRecordCommand = value;
                OnPropertyChanged("NextRecordCommand");
            }
        }

        private ICommand _prevRecordCommand;
        public ICommand PrevRecordCommand
        {
            get { return _prevRecordCommand; }
            set
            {
                if (Equals(_prevRecordCommand, value))
                    return;
                _prevRecordCommand = value;
                OnPropertyChanged("PrevRecordCommand");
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

        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;
            EditObject.CompanyId = (int)this.Parameters[0];
            // filling the range slider
            if (IsReadOnly)
            {
                // Ordering happens in memory after ToList. Example: three records give Position 2
                // at the start, with Prev enabled and Next disabled.
                history = DbContext.School.Where(x => x.CompanyId == EditObject.CompanyId).ToList().OrderBy(x => x.FromDate).ToList();
                NextRecordCommand = new DelegateCommand(OnNextRecordCommand, () => Position < history.Count - 1);
                PrevRecordCommand = new DelegateCommand(OnPrevRecordCommand, () => Position > 0);
                // Starts on the newest entry; an empty history gives Position -1 and shows the
                // edited object instead.
                Position = history.Count - 1;
                School = Position >= 0 ? history[Position] : EditObject;
            }
            else
                School = EditObject;
        }

        private void OnPrevRecordCommand()
        {
            if (Position > 0)
            {
                Position--;
                School = history[Position];
            }
        }

        private void OnNextRecordCommand()
        {
            if (Position < history.Count - 1)
            {
                Position++;
                School = history[Position];
            }
        }


        public override void SaveChanges()
        {
            DialogResult = true;
            // && binds tighter than ||, so this returns for any read-only form, or for an Edit
            // whose entity is still unchanged. DialogResult is already true in both cases.
            if (DbContext.Entry(EditObject).State == EntityState.Unchanged && DataAction == DataAction.Edit || IsReadOnly)
                return;
            // dtTmp keeps the previous FromDate for the lookup below, because FromDate is moved to
            // today before it.
            var dtTmp = EditObject.FromDate;
            EditObject.FromDate = DateTime.Today;
            EditObject.ThruDate = null;

            var item = DbContext.School.ToList().Find(x =>
                x.CompanyId == EditObject.CompanyId
                && x.FromDate == dtTmp
                );
            // When no school of this company carries the previous FromDate, EditObject is added as
            // a new record. The record found with a null ThruDate, if any, is then ended at
            // yesterday, the day before the new FromDate.
            if (item == null)
            {
                DbContext.School.Add(EditObject);

                var i = DbContext.School.ToList().Find(x => x.CompanyId == EditObject.CompanyId && x.ThruDate == null);
                if (i != null)
                    i.ThruDate = DateTime.Today.AddDays(-1);
            }
        }
    
        protected override bool IsModelValid()
        {
            // Validity comes from Entity Framework's validation of the tracked entity, not from
            // checks in this class.
            return this.DbContext.Entry(EditObject).GetValidationResult().IsValid;
        }

    }
}
