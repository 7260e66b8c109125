// Stands in for Telerik's spreadsheet shapes namespace, which the import template view model opens. No
// pictures or charts are read from a workbook, so the namespace holds only this marker.
namespace Telerik.Windows.Documents.Spreadsheet.Model.Shapes
{
    internal static class ShapesNamespace
    {
    }
}
