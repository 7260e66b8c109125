// The xLocate value types that the message classes of IXLocateService.cs and the callers
// (the PTV providers of WellaVo.Infrastructure, the xServer map of WellaVo.Fleet) use, written
// from those uses in the style of ObjRESTServices.cs; and the other half of TransientVO.
#pragma warning disable 1591

namespace WellaVo.Data.XLocate {
	using System;
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;

	public partial class TransientVO : INotifyPropertyChanged {
	    public event PropertyChangedEventHandler PropertyChanged;

	    protected void RaisePropertyChanged(string propertyName) {
		    PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
		    if (propertyChanged != null) {
			    propertyChanged(this, new PropertyChangedEventArgs(propertyName));
		    }
	    }
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlInclude(typeof(ResultAddress))]
	[XmlInclude(typeof(PoiAddress))]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class Address : TransientVO {
	    private String countryField;
	    private String stateField;
	    private String postCodeField;
	    private String cityField;
	    private String city2Field;
	    private String streetField;
	    private String houseNumberField;

	    [XmlAttribute]
	    public String country {
		    get { return countryField; }
		    set {
			    if (string.Equals(this.countryField, value))
				    return;
			    this.countryField = value;
			    this.RaisePropertyChanged("country");
		    }
	    }

	    [XmlAttribute]
	    public String state {
		    get { return stateField; }
		    set {
			    if (string.Equals(this.stateField, value))
				    return;
			    this.stateField = value;
			    this.RaisePropertyChanged("state");
		    }
	    }

	    [XmlAttribute]
	    public String postCode {
		    get { return postCodeField; }
		    set {
			    if (string.Equals(this.postCodeField, value))
				    return;
			    this.postCodeField = value;
			    this.RaisePropertyChanged("postCode");
		    }
	    }

	    [XmlAttribute]
	    public String city {
		    get { return cityField; }
		    set {
			    if (string.Equals(this.cityField, value))
				    return;
			    this.cityField = value;
			    this.RaisePropertyChanged("city");
		    }
	    }

	    [XmlAttribute]
	    public String city2 {
		    get { return city2Field; }
		    set {
			    if (string.Equals(this.city2Field, value))
				    return;
			    this.city2Field = value;
			    this.RaisePropertyChanged("city2");
		    }
	    }

	    [XmlAttribute]
	    public String street {
		    get { return streetField; }
		    set {
			    if (string.Equals(this.streetField, value))
				    return;
			    this.streetField = value;
			    this.RaisePropertyChanged("street");
		    }
	    }

	    [XmlAttribute]
	    public String houseNumber {
		    get { return houseNumberField; }
		    set {
			    if (string.Equals(this.houseNumberField, value))
				    return;
			    this.houseNumberField = value;
			    this.RaisePropertyChanged("houseNumber");
		    }
	    }
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class ResultAddress : Address {
	    private Point coordinatesField;

	    [XmlElement(IsNullable=true, Order=0)]
	    public Point coordinates {
		    get { return coordinatesField; }
		    set {
			    if (object.Equals(this.coordinatesField, value))
				    return;
			    this.coordinatesField = value;
			    this.RaisePropertyChanged("coordinates");
		    }
	    }
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class PoiAddress : Address {
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlInclude(typeof(PoiLocation))]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class Location : TransientVO {
	    private Point coordinateField;

	    [XmlElement(IsNullable=true, Order=0)]
	    public Point coordinate {
		    get { return coordinateField; }
		    set {
			    if (object.Equals(this.coordinateField, value))
				    return;
			    this.coordinateField = value;
			    this.RaisePropertyChanged("coordinate");
		    }
	    }
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class PoiLocation : Location {
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class AddressResponse : TransientVO {
	    private ResultAddress[] wrappedResultListField;

	    [XmlArray(IsNullable=true, Order=0)]
	    [XmlArrayItem("ResultAddress", Namespace="http://xlocate.xserver.ptvag.com")]
	    public ResultAddress[] wrappedResultList {
		    get { return wrappedResultListField; }
		    set {
			    if (object.Equals(this.wrappedResultListField, value))
				    return;
			    this.wrappedResultListField = value;
			    this.RaisePropertyChanged("wrappedResultList");
		    }
	    }
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlInclude(typeof(SearchOption))]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public abstract class SearchOptionBase : TransientVO {
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class SearchOption : SearchOptionBase {
	    private SearchParameter paramField;
	    private String valueField;

	    [XmlAttribute]
	    public SearchParameter param {
		    get { return paramField; }
		    set {
			    if (this.paramField == value)
				    return;
			    this.paramField = value;
			    this.RaisePropertyChanged("param");
		    }
	    }

	    [XmlAttribute]
	    public String value {
		    get { return valueField; }
		    set {
			    if (string.Equals(this.valueField, value))
				    return;
			    this.valueField = value;
			    this.RaisePropertyChanged("value");
		    }
	    }
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class SortOption : TransientVO {
	}

	// The exceptions that BusinessException (Xlocate_Generated.cs) names beside XServiceException.

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://exception.core.jabba.ptvag.com")]
	[DesignerCategory("code")]
	public partial class IllegalParameterException : BusinessException {
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://exception.core.jabba.ptvag.com")]
	[DesignerCategory("code")]
	public partial class ParameterNotSetException : IllegalParameterException {
	}

	// The types of the other operations of XLocateWS (xlocate.cs) that no caller reads yet: only
	// their names, so that the message classes that carry them compile.

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public partial class FindAddressResultVO_sp {
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public partial class FindLocationByIdResultVO_sp {
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public partial class FindObjectByTextResultVO_sp {
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public partial class PoiResultVO_sp {
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public partial class CombinedTransportResultVO {
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public partial class CombinedTransportParamsDepartureTime {
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public partial class InnerGeographicCoordinateOptDepartureTime : InnerGeographicCoordinate {
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	public enum SearchParameter {
	    ResultListMax,
	    MaxResults,
	    MultiLanguage,
	    Footprint,
	}

	/// <summary>
	/// The fields of a result that a request asks for. No caller names one, so it holds UNSPECIFIED
	/// alone: the serializer takes no enum without values.
	/// </summary>
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[XmlType(Namespace="http://xlocate.xserver.ptvag.com")]
	public enum ResultField {
	    UNSPECIFIED,
	}
}
