using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace WellaVo.Data.XLocate
{
    [Serializable]
    [GeneratedCode("System.Xml", "4.6.1590.0")]
    [XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
    public enum DetailLevelDescription
    {
        COUNTRY,
        STATE,
        EXTPOSTCODE,
        CITY,
        CITY2,
        POSTCODE,
        STREET,
        HNRSECTION,
        HNRLINK,
        HNRINTERPOLATED,
        HNREXACT,
        INTERSECTION,
    }
}
