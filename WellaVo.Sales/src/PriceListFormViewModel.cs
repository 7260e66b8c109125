/*
 * Backs a form that adds, copies, edits or deletes a price list together with its lines. InitModel
 * queues its loading on the dispatcher and exposes each line as a PriceListLineVM wrapper in
 * PriceListLines, so the grid edits wrappers rather than entities. SaveChanges copies the wrappers
 * back onto PriceListLine entities according to DataAction, then runs the base save. IsModelValid
 * and HasChanges also read EditObject and PriceListLines, so they see nothing until InitModel's
 * queued work has run.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System.Data.Entity;
using System.Windows;
using System.Windows.Threading;
using WellaVo.Infrastructure.ViewModels;
using Omu.ValueInjecter;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace WellaVo.Sales
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PriceListFormViewModel : FormViewModelBase<PriceList>
    {
        public PriceListFormViewModel()
        {
            // Created here so InitModel's queued work can add to it directly; CopyAdd replaces it
            // with a new collection.
            PriceListLines = new ObservableCollection<PriceListLineVM>();
        }

        private ObservableCollection<PriceListLineVM> priceListLines;

        public ObservableCollection<PriceListLineVM> PriceListLines
        {
            get { return priceListLines; }
            set
            {
                if (Equals(priceListLines, value)) return;
                SetProperty(ref priceListLines, value, "PriceListLines");
            }
        }

        public List<MeasureUnit> MeasureUnits
        {
            // Queried again on every read, so each binding read runs a database query and returns
            // a new list.
            get { return DbContext.MeasureUnit.ToList(); }
        }

        public override void InitModel()
        {
            // BeginInvoke returns at once and the body runs later on the UI thread at Background
            // priority, so EditObject and the lines are still unset when InitModel returns.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (DataAction == DataAction.Add || DataAction == DataAction.CopyAdd)
                {
                    // A new list is valid for six months from now, e.g. created on the 10th of a
                    // month it runs to the 10th six months later; CopyAdd then overwrites both
                    // dates from the source list.
                    EditObject = new PriceList
                    {
                        FromDate = DateTime.Now,
                        ThruDate = DateTime.Now.AddMonths(6),
                        Lines = new ObservableCollection<PriceListLine>()
                    };

                    if (DataAction == DataAction.CopyAdd)
                    {
                        CopyPriceListAndLines();
                    }
                    else
                    {
                        // For Add, Parameters[0] must hold the category id as a boxed int, or the
                        // cast throws.
                        EditObject.TypeId = (int) Parameters[0];

                        // Load brings the matching non-system items into DbContext.Item.Local,
                        // which the loop then walks.
                        DbContext.Item.Where(x => x.CategoryId == EditObject.TypeId && !x.IsSystem).Load();
                        // Lines are numbered from 1 in the order Local yields the items, and each
                        // is priced in the master company currency.
                        int lineNo = 1;
                        var currency = DbContext.GetMasterCompanyCurrency();
                        foreach (var item in DbContext.Item.Local)
                        {
                            var newLine = new PriceListLineVM
                                          {
                                              LineNo = lineNo++,
                                              ItemDetail = item,
                                              ItemId = item.Id,
                                              PriceListDetail = EditObject,
                                              PriceListId = EditObject.Id,
                                              CurrencyDetail = currency,
                                              CurrencyId = currency.Id
                                          };
                            PriceListLines.Add(newLine);
                        }
                    }
                }
                else
                {
                    // Single throws if no price list has EditObjectId.
                    var pl = DbContext.PriceList.Single(x => x.Id == EditObjectId);
                    EditObject = pl;
                    DbContext.PriceListLine.Where(x => x.PriceListId == EditObject.Id).Load();
                    foreach (var priceListLine in DbContext.PriceListLine.Local)
                    {
                        var vm = new PriceListLineVM();
                        // InjectFrom copies same-named properties, so the wrapper keeps the
                        // entity's Id, which SaveChanges and HasChanges use to match it back.
                        vm.InjectFrom(priceListLine);
                        PriceListLines.Add(vm);
                    }
                }
            }), DispatcherPriority.Background);
        }

        public override void SaveChanges()
        {
            if (DataAction == DataAction.Add || DataAction == DataAction.CopyAdd)
            {
                foreach (var line in PriceListLines)
                {
                    var newLine = new PriceListLine();
                    newLine.InjectFrom(line);
                    // Lines are attached through EditObject.Lines, so adding the price list below
                    // adds them with it.
                    EditObject.Lines.Add(newLine);
                }
                DbContext.PriceList.Add(EditObject);
            }

            else if (DataAction == DataAction.Edit)
            {
                // ToList walks a snapshot, so removing entities inside the loop does not alter the
                // sequence being enumerated.
                foreach (var cline in EditObject.Lines.ToList())
                {
                    // A line with no match in PriceListLines was removed from the grid and is
                    // deleted.
                    var line = PriceListLines.SingleOrDefault(x => x.Id == cline.Id);
                    if (line == null)
                    {
                        DbContext.PriceListLine.Remove(cline);
                        continue;
                    }
                    cline.InjectFrom(line);
                }
                // Wrappers with Id 0 were added in the grid; e.g. wrappers with Ids 5, 0, 0 give
                // one updated entity and two new ones.
                foreach (var line in PriceListLines.Where(x => x.Id == 0))
                {
                    var newLine = new PriceListLine();
                    newLine.InjectFrom(line);
                    EditObject.Lines.Add(newLine);
                }
            }

            else if (DataAction == DataAction.Delete)
            {
                DbContext.PriceList.Remove(EditObject);
            }

            // Runs after the context has been changed for whichever action applies.
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // A failing header returns false before any line is checked.
            var masterIsValid = DbContext.Entry(EditObject).GetValidationResult().IsValid;
            if (!masterIsValid)
            {
                return false;
            }

            foreach (var priceListLineVm in PriceListLines)
            {
                // Each wrapper is copied into a detached PriceListLine only so Entity Framework
                // validation can run on it; the first invalid line returns false.
                var copyVM = new PriceListLine();
                copyVM.InjectFrom(priceListLineVm);
                if (!(DbContext.Entry(copyVM).GetValidationResult().IsValid))
                {
                    return false;
                }
            }

            return true;
        }

        private void CopyPriceListAndLines()
        {
            // EditObject is already the new list created in InitModel; only the source is read
            // here.
            var current = DbContext.PriceList.Single(x => x.Id == EditObjectId);

            EditObject.FromDate = current.FromDate;
            EditObject.ThruDate = current.ThruDate;
            EditObject.Type = current.Type;
            EditObject.TypeId = current.TypeId;

            PriceListLines = new ObservableCollection<PriceListLineVM>();
            foreach (var line in current.Lines)
            {
                var copy = new PriceListLineVM();
                copy.InjectFrom(line);
                // Zeroing Id and PriceListId makes every copy a new line, which SaveChanges for
                // CopyAdd inserts under the new list.
                copy.Id = 0;
                copy.PriceListId = 0;
                copy.PriceListDetail = EditObject;
                PriceListLines.Add(copy);
            }
        }

        public override bool HasChanges()
        {
            if (base.HasChanges())
            {
                return true;
            }

            foreach (var line in PriceListLines)
            {
                // A wrapper whose Id matches no entity, such as a newly added line with Id 0, is
                // compared with null.
                var oldLine = EditObject.Lines.SingleOrDefault(x => x.Id == line.Id);
                if (!line.Equals(oldLine))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
