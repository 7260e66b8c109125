using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace WellaVo.Data.XLocate
{
    [Serializable]
    [GeneratedCode("System.Xml", "4.6.1590.0")]
    [XmlType(Namespace="http://common.xserver.ptvag.com")]
    public enum CoordFormat
    {
        OG_GEODECIMAL,
        PTV_MERCATOR,
        PTV_GEOMINSEC,
        PTV_GEODECIMAL,
        PTV_CONFORM,
        PTV_SUPERCONFORM,
        PTV_SMARTUNITS,
        OG_SRID,
    }
}
