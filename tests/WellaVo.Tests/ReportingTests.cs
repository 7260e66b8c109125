/*
 * Tests three report view models against an in-memory context: the export form's search and
 * select-all, the form that links reports to a screen, and the document-sending form that offers a
 * screen's linked reports. A screen is matched to a stored report context by the type name of the
 * object passed in Parameters, here the nested InvoicePaneViewModel. The nested ReportContext
 * class derives from the program's context and replaces its report sets with MemorySet instances
 * seeded with three reports. It counts SaveChanges calls instead of writing, so the assertions
 * read the sets' Local views.
 */
namespace WellaVo.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.Entity;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using WellaVo.Reporting;
    using Xunit;

    public class ReportingTests
    {
        static ReportingTests()
        {
            // DataTests fixes EF's provider manifest token, so the context below never connects.
            RuntimeHelpers.RunClassConstructor(typeof(DataTests).TypeHandle);
            // With no initializer, EF neither creates nor checks a database for this context type.
            Database.SetInitializer<ReportContext>(null);
        }

        private static ObservableCollection<ReportVM> Reports(params string[] names)
        {
            // Ids follow the position from 1, so the first name gets Id 1.
            return new ObservableCollection<ReportVM>(names.Select((x, i) => new ReportVM(new Report { Id = i + 1, Name = x })));
        }

        [Fact]
        public void BulkExportSelectsAllOfTheFilteredReportsAndKeepsTheirChecksWhenTheFilterIsCleared()
        {
            var all = Reports("Invoice Summary", "Offer", "invoice detail");
            var model = new ReportExportFormViewModel { AllReports = all, Reports = new ObservableCollection<ReportVM>(all) };

            // The search ignores case, so INV matches both invoice reports but not Offer.
            model.SearchText = "INV";
            Assert.Equal(new[] { "Invoice Summary", "invoice detail" }, model.Reports.Select(x => x.Name));
            // Select-all checks only the two reports the filter shows, so the hidden Offer stays
            // unchecked.
            model.IsAllSelect = true;
            model.SearchText = string.Empty;

            Assert.Equal(3, model.Reports.Count);
            Assert.Equal(new[] { true, false, true }, model.AllReports.Select(x => x.Checked));
            Assert.Equal(new[] { true, false, true }, model.Reports.Select(x => x.Checked));
        }

        [Fact]
        public void ReportsChosenForAScreenAreLinkedToItsContextAndUnchosenOnesUnlinked()
        {
            var context = new ReportContext();
            // The data-model ReportContext is written out in full because the nested test class of
            // the same name hides it.
            var screen = new WellaVo.Data.Models.ReportContext { Id = 7, Name = nameof(InvoicePaneViewModel) };
            context.ReportContext.Add(screen);
            context.ReportContextLink.Add(new ReportContextLink { Id = 1, ReportId = 1, ReportContextId = 7, ReportContext = screen });
            var closed = false;
            var model = new ReportContextFormViewModel { DbContext = context, Parameters = new object[] { new InvoicePaneViewModel() }, CloseAction = () => closed = true };

            model.InitModel();
            var reports = model.Reports;
            // The form lists reports by name rather than by Id, so Offer (Id 1) comes last and is
            // the one checked through the seeded link.
            Assert.Equal(new[] { "Delivery note", "Invoice", "Offer" }, reports.Select(x => x.Name));
            Assert.Equal(new[] { false, false, true }, reports.Select(x => x.Checked));
            reports[2].Checked = false;
            reports[0].Checked = true;
            // After saving, the only link is the one for Delivery note (Id 3) on the existing
            // screen context, and the close action has run.
            model.SaveCommand.Execute(null);

            Assert.True(closed);
            Assert.Equal(1, context.Saved);
            var link = Assert.Single(context.ReportContextLink.Local);
            Assert.Equal(3, link.ReportId);
            Assert.Same(screen, link.ReportContext);
        }

        [Fact]
        public void AScreenConfiguredForTheFirstTimeGetsAContextNamedAfterItsType()
        {
            var context = new ReportContext();
            var model = new ReportContextFormViewModel { DbContext = context, Parameters = new object[] { new InvoicePaneViewModel() } };

            model.InitModel();
            // In name order, index 1 is Invoice, whose Id is 2.
            model.Reports[1].Checked = true;
            model.SaveCommand.Execute(null);

            // No context named after InvoicePaneViewModel exists yet, so saving adds one and links
            // the report to that new entity.
            var screen = Assert.Single(context.ReportContext.Local);
            Assert.Equal(nameof(InvoicePaneViewModel), screen.Name);
            var link = Assert.Single(context.ReportContextLink.Local);
            Assert.Equal(2, link.ReportId);
            Assert.Same(screen, link.ReportContext);
        }

        [Fact]
        public void AReportCheckedAndThenHiddenByTheSearchIsStillLinked()
        {
            var context = new ReportContext();
            var model = new ReportContextFormViewModel { DbContext = context, Parameters = new object[] { new InvoicePaneViewModel() } };

            model.InitModel();
            // Index 2 is Offer, Id 1; the search then hides it, yet the save still links it.
            model.Reports[2].Checked = true;
            model.SearchText = "inv";
            Assert.Equal(new[] { "Invoice" }, model.Reports.Select(x => x.Name));
            model.SaveCommand.Execute(null);

            var link = Assert.Single(context.ReportContextLink.Local);
            Assert.Equal(1, link.ReportId);
        }

        [Fact]
        public void DocumentsAreSentWithAChoiceOfTheReportsLinkedToTheScreen()
        {
            var context = new ReportContext();
            var screen = new WellaVo.Data.Models.ReportContext { Id = 7, Name = nameof(InvoicePaneViewModel) };
            context.ReportContext.Add(new WellaVo.Data.Models.ReportContext { Id = 6, Name = "OfferPaneViewModel" });
            context.ReportContext.Add(screen);
            context.ReportContextLink.Add(new ReportContextLink { Id = 1, ReportId = 1, ReportContextId = 6 });
            context.ReportContextLink.Add(new ReportContextLink { Id = 2, ReportId = 2, ReportContextId = 7 });
            context.ReportContextLink.Add(new ReportContextLink { Id = 3, ReportId = 3, ReportContextId = 7 });
            // The screen name is given in lower case and still matches context 7, so the name
            // match ignores case; report 1, linked only to context 6, is left out.
            var model = new SendDocumentFormViewModel { DbContext = context, Parameters = new object[] { "invoicepaneviewmodel" } };

            model.InitModel();

            Assert.Equal(new[] { "Invoice", "Delivery note" }, model.Reports.Select(x => x.Name));
            // The linked reports are offered, but none of them is preselected.
            Assert.DoesNotContain(model.Reports, x => x.Checked);
        }

        /// <summary>Stands for a screen whose reports are configured; its type name names the context.</summary>
        private class InvoicePaneViewModel
        {
        }

        /// <summary>The program's context with the report sets held in memory; SaveChanges only counts.</summary>
        private class ReportContext : WellaVoDbContext
        {
            public ReportContext()
                : base("Data Source=WellaVoTests;Initial Catalog=WellaVo;Integrated Security=True")
            {
                // Each set is replaced by an in-memory one, so Add and Local work without a
                // database.
                this.Report = new MemorySet<Report>();
                this.ReportContext = new MemorySet<WellaVo.Data.Models.ReportContext>();
                this.ReportContextLink = new MemorySet<ReportContextLink>();
                // Seeds Offer, Invoice and Delivery note with Ids 1, 2 and 3 in that order; the
                // tests' indexes and expected Ids rest on this.
                var id = 0;
                foreach (var name in new[] { "Offer", "Invoice", "Delivery note" })
                {
                    this.Report.Add(new Report { Id = ++id, Name = name });
                }
            }

            public int Saved { get; private set; }

            /// <summary>
            /// Nothing is written; the return value is the number of calls so far, which the tests
            /// read through Saved.
            /// </summary>
            public override int SaveChanges()
            {
                return ++this.Saved;
            }
        }
    }
}
