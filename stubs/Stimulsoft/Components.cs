// Stand-in for Stimulsoft.Report.Components (Stimulsoft Reports): the page components of a
// template that the code looks up: pages, data bands, texts and images.
namespace Stimulsoft.Report.Components
{
    using System.Collections.Generic;

    public class StiComponent
    {
        public string Name { get; set; }
    }

    public class StiComponentsCollection : List<StiComponent>
    {
    }

    public class StiContainer : StiComponent
    {
        public StiContainer()
        {
            this.Components = new StiComponentsCollection();
        }

        public StiComponentsCollection Components { get; private set; }
    }

    public class StiPage : StiContainer
    {
    }

    /// <summary>Repeats its components once for each row of its data source.</summary>
    public class StiDataBand : StiContainer
    {
        public string DataSourceName { get; set; }
    }

    public class StiCrossDataBand : StiContainer
    {
        public string DataSourceName { get; set; }
    }

    /// <summary>Text with expressions in braces: {Variable}, {Source.Column}, {Function(arg, ...)}.</summary>
    public class StiText : StiComponent
    {
        public string Text { get; set; }
    }

    public class StiImage : StiComponent
    {
        public string DataColumn { get; set; }

        public byte[] ImageBytes { get; set; }
    }
}
