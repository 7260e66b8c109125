namespace WellaVo.Tests
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using WellaVo.Reporting;
    using Xunit;

    public class ReportingTests
    {
        private static ObservableCollection<ReportVM> Reports(params string[] names)
        {
            return new ObservableCollection<ReportVM>(names.Select((x, i) => new ReportVM(new Report { Id = i + 1, Name = x })));
        }

        [Fact]
        public void BulkExportSelectsAllOfTheFilteredReportsAndKeepsTheirChecksWhenTheFilterIsCleared()
        {
            var all = Reports("Invoice Summary", "Offer", "invoice detail");
            var model = new ReportExportFormViewModel { AllReports = all, Reports = new ObservableCollection<ReportVM>(all) };

            model.SearchText = "INV";
            Assert.Equal(new[] { "Invoice Summary", "invoice detail" }, model.Reports.Select(x => x.Name));
            model.IsAllSelect = true;
            model.SearchText = string.Empty;

            Assert.Equal(3, model.Reports.Count);
            Assert.Equal(new[] { true, false, true }, model.AllReports.Select(x => x.Checked));
            Assert.Equal(new[] { true, false, true }, model.Reports.Select(x => x.Checked));
        }
    }
}
