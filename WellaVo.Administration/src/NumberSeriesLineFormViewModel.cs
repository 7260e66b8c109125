/*
 * Backs the edit dialog for a single number series line. It keeps the start, end and optional
 * warning numbers as text on the edited NrSeriesLine and checks each one with a NumberSeriesHelper
 * built from the first dialog parameter. It publishes a validity flag and a localized error
 * message per field for binding. InitModel must run first, because it creates the helper and line
 * checker that the number setters and validation call. Each number setter checks its own format
 * and then calls AreNumbersOk, which cross-checks all three numbers and the start date.
 * IsModelValid repeats those checks at save time and rejects a range that intersects another line
 * of the same series.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Administration
{
    /// <summary>
    /// NonShared creation gives every import its own instance, so the cached lines, helper and
    /// validity flags of one dialog are not seen by another.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class NumberSeriesLineFormViewModel : FormViewModelBase<NrSeriesLine>
    {
        /// <summary>
        /// These labels are used only by FormatLine and are read once when the instance is created,
        /// so a culture change while the dialog is open does not update them.
        /// </summary>
        private readonly string startNo = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:StartNo");
        private readonly string endNo = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:EndNo");

        /// <summary>
        /// The helper is created in InitModel from the first dialog parameter; every number setter
        /// and AreNumbersOk call it, so none of them may run before InitModel.
        /// </summary>
        private NumberSeriesHelper helper;
        /// <summary>
        /// The number setters compare against these backing copies to skip repeated values, while
        /// the getters read the edited entity, so these copies can differ from what the properties
        /// return.
        /// </summary>
        private string startNumber;
        private string endNumber;
        private string warningNumber;
        private string errorStartNumber;
        private string errorEndNumber;
        private string errorWarningNumber;
        private bool isStartNumberValid;
        private bool isEndNumberValid;
        private bool isWarningNumberValid;
        private bool canEdit;
        private bool canEditReadonly;
        private NumberSeriesLineChecker lineChecker;
        /// <summary>
        /// Holds the sibling lines of the same series, snapshotted in InitModel and walked by
        /// IsModelValid together with lineChecker to find overlapping ranges.
        /// </summary>
        private List<NrSeriesLine> nrSeriesLines;
        private string windowTitle;

        public List<NrSeriesLine> NrSeriesLines
        {
            get => nrSeriesLines;
            set
            {
                if (Equals(nrSeriesLines, value)) return;
                nrSeriesLines = value;
                OnPropertyChanged();
            }
        }

        public string ErrorStartNumber
        {
            get => errorStartNumber;
            set
            {
                if (string.Equals(errorStartNumber, value)) return;
                SetProperty(ref errorStartNumber, value);
            }
        }

        public string ErrorEndNumber
        {
            get => errorEndNumber;
            set
            {
                if (string.Equals(errorEndNumber, value)) return;
                SetProperty(ref errorEndNumber, value);
            }
        }

        public string ErrorWarningNumber
        {
            get => errorWarningNumber;
            set
            {
                if (string.Equals(errorWarningNumber, value)) return;
                SetProperty(ref errorWarningNumber, value);
            }
        }

        public string WindowTitle
        {
            get => windowTitle;
            set
            {
                if (string.Equals(windowTitle, value)) return;
                windowTitle = value;
                OnPropertyChanged();
            }
        }

        public bool IsWarningNumberValid
        {
            get => isWarningNumberValid;
            set
            {
                if (isWarningNumberValid == value)
                    return;
                SetProperty(ref isWarningNumberValid, value);
            }
        }

        public bool IsStartNumberValid
        {
            get => isStartNumberValid;
            set
            {
                if (isStartNumberValid == value)
                    return;
                SetProperty(ref isStartNumberValid, value);
            }
        }

        public bool IsEndNumberValid
        {
            get => isEndNumberValid;
            set
            {
                if (isEndNumberValid == value)
                    return;
                SetProperty(ref isEndNumberValid, value);
            }
        }

        public string StartNumber
        {
            get => EditObject.StartNo;
            set
            {
                if (string.Equals(startNumber, value)) return;
                SetProperty(ref startNumber, value);
                // The entity is updated before validation, so it holds whatever text was entered,
                // valid or not.
                EditObject.StartNo = value;
                IsStartNumberValid = helper.Validate(value);
                // A format failure sets only this field's message; a number that passes goes on to
                // AreNumbersOk, which rechecks all three numbers and may replace the error
                // messages.
                if (!IsStartNumberValid)
                {
                    ErrorStartNumber = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidNumber");
                }
                else
                {
                    AreNumbersOk();
                }
            }
        }

        public string EndNumber
        {
            get => EditObject.EndNo;
            set
            {
                if (string.Equals(endNumber, value)) return;
                SetProperty(ref endNumber, value);
                EditObject.EndNo = value;
                IsEndNumberValid = helper.Validate(value);
                if (!IsEndNumberValid)
                {
                    ErrorEndNumber = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidNumber");
                }
                else
                {
                    AreNumbersOk();
                }
            }
        }

        public string WarningNumber
        {
            get => EditObject.WarningNo;
            set
            {
                if (string.Equals(warningNumber, value)) return;
                
                SetProperty(ref warningNumber, value);
                EditObject.WarningNo = warningNumber;

                // An empty warning number counts as valid because the warning is optional; any
                // other text must pass the same format check as start and end.
                IsWarningNumberValid = string.IsNullOrEmpty(value) || helper.Validate(value);
                if (!IsWarningNumberValid)
                {
                    ErrorWarningNumber = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidNumber");
                }
                else
                {
                    AreNumbersOk();
                }
            }
        }

        public bool CanEdit
        {
            get => canEdit;
            set
            {
                if (canEdit == value) return;
                SetProperty(ref canEdit, value);
            }
        }

        public bool CanEditReadonly
        {
            get => canEditReadonly;
            set
            {
                if (canEditReadonly == value) return;
                SetProperty(ref canEditReadonly, value);
            }
        }

        public override void InitModel()
        {
            DialogResult = false;
            IsDetail = true;

            helper = new NumberSeriesHelper((string) Parameters[0]);
            WindowTitle = $"{LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesForm")} - {((string) Parameters[0])}";

            IsWarningNumberValid = string.IsNullOrEmpty(WarningNumber) || helper.Validate(WarningNumber);
            IsStartNumberValid = helper.Validate(StartNumber);
            IsEndNumberValid = helper.Validate(EndNumber);

            // Editing is allowed only while the line has neither a last-used date nor a last-used
            // number; CanEditReadonly is the inverse, for bindings that need the opposite flag.
            CanEdit = !EditObject.LastDateUsed.HasValue && EditObject.LastNoUsed == null;
            CanEditReadonly = !CanEdit;
            
            // Loads every number series line into the context's local cache and then keeps those
            // that share EditObject's NrSeriesId. A new line is added to the context only in
            // SaveChanges, so it is not in this list; a cached line may be EditObject itself,
            // which IsModelValid skips by reference.
            DbContext.NrSeriesLine.Load();
            lineChecker = new NumberSeriesLineChecker((string) Parameters[0]);
            NrSeriesLines = new List<NrSeriesLine>(
                DbContext.NrSeriesLine.Local.Where(x => x.NrSeriesId == EditObject.NrSeriesId));
        }

        public override void SaveChanges()
        {
            DialogResult = true;
            // New attaches the entity to the context and Delete marks it for removal; Edit calls
            // nothing and leaves the entity's changed values as they are.
            switch (DataAction)
            {
                case DataAction.New:
                    DbContext.NrSeriesLine.Add(EditObject);
                    break;

                case DataAction.Edit:
                    break;

                case DataAction.Delete:
                    DbContext.NrSeriesLine.Remove(EditObject);

                    break;
            }
        }

        protected override bool IsModelValid()
        {
            // Deleting skips every check, including the overlap test, so a line can be removed
            // whatever its numbers hold.
            if (DataAction == DataAction.Delete)
            {
                return true;
            }

            // The && chain short-circuits. AreNumbersOk also rewrites the flags and error
            // messages, and it runs only when entity validation passes and DisableSave(false)
            // returns false. IsWarningNumberValid is read after AreNumbersOk has set it.
            var isValid = DbContext.Entry(EditObject).GetValidationResult().IsValid && !DisableSave(false) && AreNumbersOk()
                       && IsWarningNumberValid;

            if (!isValid)
            {
                return false;
            }
            // Stops at the first sibling whose range intersects the edited one, shows an alert
            // with both ranges as label-number pairs, and fails; with no sibling that overlaps,
            // the earlier result stands.
            foreach (var nrSeriesLine in NrSeriesLines)
            {
                if (nrSeriesLine != EditObject && lineChecker.AreNrSeriesLineIntersect(nrSeriesLine, EditObject))
                {
                    var existingNrSeries = FormatLine(nrSeriesLine);
                    var currentNrSeries = FormatLine(EditObject);
                        MessageService.ShowAlertMessage(
                            string.Format(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NrSeriresLineIntersectionMessage"),
                                existingNrSeries, currentNrSeries));
                    return false;
                }
            }

            return isValid;
        }

        private bool AreNumbersOk()
        {
            // Format is rechecked here instead of being trusted from the setters, because a setter
            // may call this after changing only one field.
            IsEndNumberValid = helper.Validate(EndNumber);
            IsStartNumberValid = helper.Validate(StartNumber);
            // The warning is judged only when it is filled in and both bounds are valid; otherwise
            // it is marked valid, so warning text is not judged while start or end is invalid.
            if (!string.IsNullOrEmpty(WarningNumber) && IsEndNumberValid && IsStartNumberValid)
            {
                IsWarningNumberValid = helper.Validate(WarningNumber);
                if (IsWarningNumberValid)
                {
                    // The warning is compared with the start and then with the end, in that
                    // argument order. A Decimal or BigToSmall result on either side rejects it,
                    // while SameCharacters is not rejected here as it is for start against end.
                    var warningCompareEnd =
                        helper.CompareNumbers(StartNumber,WarningNumber);
                    var endCompareWarning =
                        helper.CompareNumbers(WarningNumber, EndNumber);
                    if (warningCompareEnd == NumberErrorInfo.Decimal ||
                        warningCompareEnd == NumberErrorInfo.BigToSmall ||
                        endCompareWarning == NumberErrorInfo.Decimal ||
                        endCompareWarning == NumberErrorInfo.BigToSmall)
                    {
                        ErrorWarningNumber =
                            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:WarningNumberError");
                        IsWarningNumberValid = false;
                    }
                }
                else if (!IsWarningNumberValid)
                {
                    ErrorWarningNumber = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvalidNumber");
                }
                else
                {
                    ErrorWarningNumber = null;
                }
            }
            else
            {
                IsWarningNumberValid = true;
            }

            // The start number must also agree with the line's StartDate as judged by
            // helper.DoesNumberMuchDate; a mismatch fails at once, before start and end are
            // compared.
            if (IsStartNumberValid && !helper.DoesNumberMuchDate(StartNumber, EditObject.StartDate))
            {
                IsStartNumberValid = false;
                ErrorStartNumber = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:StartDateStartNumber");
                return false;
            }

            if (!IsEndNumberValid || !IsStartNumberValid)
            {
                return false;
            }
            // Start is compared with end, and the same message goes to both fields. For example, a
            // SameCharacters result gives both fields the StartEndNumberMatch text and sets both
            // flags false, while a result with no message sets both errors to null and both flags
            // true.
            var start = helper.CompareNumbers(StartNumber, EndNumber);


            ErrorEndNumber = GetErrorMessage(start);
            ErrorStartNumber = GetErrorMessage(start);

            IsEndNumberValid = IsStartNumberValid = ErrorStartNumber == null;
            return IsEndNumberValid && IsStartNumberValid;
        }

        /// <summary>
        /// Maps the three comparison results treated as failures to their localized messages and
        /// returns null for every other result; AreNumbersOk reads null as success.
        /// </summary>
        private string GetErrorMessage(NumberErrorInfo errorInfo)
        {
            if (errorInfo == NumberErrorInfo.BigToSmall)
            {
                return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:StartDateBigger");
            }

            if (errorInfo == NumberErrorInfo.SameCharacters)
            {
                return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:StartEndNumberMatch");
            }

            if (errorInfo == NumberErrorInfo.Decimal)
            {
                return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:StartDecimalBigger");
            }

            return null;
        }

        /// <summary>
        /// Builds the alert text for one line as start label, colon, start number, space, end
        /// label, colon, end number, using the labels read at construction.
        /// </summary>
        private string FormatLine(NrSeriesLine line)
        {
            return startNo + ": " + line.StartNo + " " + endNo + ": " + line.EndNo;
        }
    }
}
