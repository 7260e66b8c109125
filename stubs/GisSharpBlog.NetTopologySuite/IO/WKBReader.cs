// Stand-in for GisSharpBlog.NetTopologySuite's WKBReader (the old NTS, not served): reading
// well-known binary into a geometry is handed on to NetTopologySuite 2.x's WKBReader, whose
// Read(byte[]) gives a geometry with Coordinates (X, Y) as the code uses them.
namespace GisSharpBlog.NetTopologySuite.IO
{
    public class WKBReader : global::NetTopologySuite.IO.WKBReader
    {
    }
}
