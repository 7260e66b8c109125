// Stand-in for Prism 5 (Microsoft.Practices.Prism.dll): maps the XAML namespace
// http://www.codeplex.com/prism to the Prism namespace that the views use from XAML.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.codeplex.com/prism", "Microsoft.Practices.Prism.Regions")]
