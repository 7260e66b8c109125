// Stand-in for Stimulsoft.Report.Design, .WpfDesign and .Export (Stimulsoft Reports): the
// designer's save event arguments, the designer control the events are raised by, and the export
// service type the code names.
namespace Stimulsoft.Report.Design
{
    using System;

    public class StiSavingObjectEventArgs : EventArgs
    {
        public bool Processed { get; set; }
    }

    public delegate void StiSavingObjectEventHandler(object sender, StiSavingObjectEventArgs e);
}

namespace Stimulsoft.Report.WpfDesign
{
    public class StiWpfDesignerControl
    {
        public StiWpfDesignerControl(StiReport report)
        {
            this.Report = report;
        }

        public StiReport Report { get; private set; }
    }
}

namespace Stimulsoft.Report.Export
{
    public class StiExcelExportService
    {
    }
}
