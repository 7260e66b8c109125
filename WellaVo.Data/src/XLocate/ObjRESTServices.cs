#pragma warning disable 0169, 0219, 1591
#pragma warning disable 3021, 3008

namespace WellaVo.Data.XLocate {
	using System;
	
	using System.CodeDom.Compiler;
	
	using System.ComponentModel;
	
	using System.Diagnostics;
	
	using System.Xml.Serialization;


	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class TerritoryProgress : JobProgress {
	    private DistanceMatrixProgress distanceMatrixProgressField;
	    private String actionField = null;
	    private Int32 optimizationProgressField;

	    [XmlElement(IsNullable=true, Order=0)]
	    public DistanceMatrixProgress distanceMatrixProgress {
		    get { return distanceMatrixProgressField; }
		    set {
			    if (object.Equals(this.distanceMatrixProgressField, value))
				    return;
			    this.distanceMatrixProgressField = value;
			    this.RaisePropertyChanged("distanceMatrixProgress");
		    }
	    }
	    
	    [XmlAttribute]
	    public String action {
		    get { return actionField; }
		    set {
			    if (string.Equals(this.actionField, value))
				    return;
			    this.actionField = value;
			    this.RaisePropertyChanged("action");
		    }
	    }
	    
	    [XmlAttribute]
	    public Int32 optimizationProgress {
		    get { return optimizationProgressField; }
		    set {
			    if (this.optimizationProgressField == value)
				    return;
			    this.optimizationProgressField = value;
			    this.RaisePropertyChanged("optimizationProgress");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class ClusterProgress : JobProgress {
	    private DistanceMatrixProgress distanceMatrixProgressField;
	    private OptimizationProgress optimizationProgressField;
	    private String actionField = null;

	    [XmlElement(IsNullable=true, Order=0)]
	    public DistanceMatrixProgress distanceMatrixProgress {
		    get { return distanceMatrixProgressField; }
		    set {
			    if (object.Equals(this.distanceMatrixProgressField, value))
				    return;
			    this.distanceMatrixProgressField = value;
			    this.RaisePropertyChanged("distanceMatrixProgress");
		    }
	    }
	    
	    [XmlElement(IsNullable=true, Order=1)]
	    public OptimizationProgress optimizationProgress {
		    get { return optimizationProgressField; }
		    set {
			    if (object.Equals(this.optimizationProgressField, value))
				    return;
			    this.optimizationProgressField = value;
			    this.RaisePropertyChanged("optimizationProgress");
		    }
	    }
	    
	    [XmlAttribute]
	    public String action {
		    get { return actionField; }
		    set {
			    if (string.Equals(this.actionField, value))
				    return;
			    this.actionField = value;
			    this.RaisePropertyChanged("action");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class PlanProgress : JobProgress {
	    private DistanceMatrixCalculationProgress distanceMatrixCalculationProgressField;
	    private ImprovementProgress improvementProgressField;
	    private String actionField = null;

	    [XmlElement(IsNullable=true, Order=0)]
	    public DistanceMatrixCalculationProgress distanceMatrixCalculationProgress {
		    get { return distanceMatrixCalculationProgressField; }
		    set {
			    if (object.Equals(this.distanceMatrixCalculationProgressField, value))
				    return;
			    this.distanceMatrixCalculationProgressField = value;
			    this.RaisePropertyChanged("distanceMatrixCalculationProgress");
		    }
	    }
	    
	    [XmlElement(IsNullable=true, Order=1)]
	    public ImprovementProgress improvementProgress {
		    get { return improvementProgressField; }
		    set {
			    if (object.Equals(this.improvementProgressField, value))
				    return;
			    this.improvementProgressField = value;
			    this.RaisePropertyChanged("improvementProgress");
		    }
	    }
	    
	    [XmlAttribute]
	    public String action {
		    get { return actionField; }
		    set {
			    if (string.Equals(this.actionField, value))
				    return;
			    this.actionField = value;
			    this.RaisePropertyChanged("action");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class BulkProgress : JobProgress {
	    private Int32 failedField;
	    private Int32 remainingField;
	    private Int32 successfulField;

	    [XmlAttribute]
	    public Int32 failed {
		    get { return failedField; }
		    set {
			    if (this.failedField == value)
				    return;
			    this.failedField = value;
			    this.RaisePropertyChanged("failed");
		    }
	    }
	    
	    [XmlAttribute]
	    public Int32 remaining {
		    get { return remainingField; }
		    set {
			    if (this.remainingField == value)
				    return;
			    this.remainingField = value;
			    this.RaisePropertyChanged("remaining");
		    }
	    }
	    
	    [XmlAttribute]
	    public Int32 successful {
		    get { return successfulField; }
		    set {
			    if (this.successfulField == value)
				    return;
			    this.successfulField = value;
			    this.RaisePropertyChanged("successful");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class Job : TransientVO {
	    private JobProgress progressField;
	    private Int32 elapsedTimeField;
	    private String idField = null;
	    private JobStatus statusField;

	    [XmlElement(IsNullable=true, Order=0)]
	    public JobProgress progress {
		    get { return progressField; }
		    set {
			    if (object.Equals(this.progressField, value))
				    return;
			    this.progressField = value;
			    this.RaisePropertyChanged("progress");
		    }
	    }
	    
	    [XmlAttribute]
	    public Int32 elapsedTime {
		    get { return elapsedTimeField; }
		    set {
			    if (this.elapsedTimeField == value)
				    return;
			    this.elapsedTimeField = value;
			    this.RaisePropertyChanged("elapsedTime");
		    }
	    }
	    
	    [XmlAttribute]
	    public String id {
		    get { return idField; }
		    set {
			    if (string.Equals(this.idField, value))
				    return;
			    this.idField = value;
			    this.RaisePropertyChanged("id");
		    }
	    }
	    
	    [XmlAttribute]
	    public JobStatus status {
		    get { return statusField; }
		    set {
			    if (this.statusField == value)
				    return;
			    this.statusField = value;
			    this.RaisePropertyChanged("status");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class BoundingBox : TransientVO {
	    private Point leftTopField;
	    private Point rightBottomField;

	    [XmlElement(IsNullable=true, Order=0)]
	    public Point leftTop {
		    get { return leftTopField; }
		    set {
			    if (object.Equals(this.leftTopField, value))
				    return;
			    this.leftTopField = value;
			    this.RaisePropertyChanged("leftTop");
		    }
	    }
	    
	    [XmlElement(IsNullable=true, Order=1)]
	    public Point rightBottom {
		    get { return rightBottomField; }
		    set {
			    if (object.Equals(this.rightBottomField, value))
				    return;
			    this.rightBottomField = value;
			    this.RaisePropertyChanged("rightBottom");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class Point : EncodedGeometry {
	    private PlainPoint pointField;

	    [XmlElement(IsNullable=true, Order=0)]
	    public PlainPoint point {
		    get { return pointField; }
		    set {
			    if (object.Equals(this.pointField, value))
				    return;
			    this.pointField = value;
			    this.RaisePropertyChanged("point");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class PlainPoint : PlainGeometryBase {
	    private Double xField;
	    private Double yField;
	    private Double zField;
	    private bool zFieldSpecified;

	    [XmlAttribute]
	    public Double x {
		    get { return xField; }
		    set {
			    if (this.xField == value)
				    return;
			    this.xField = value;
			    this.RaisePropertyChanged("x");
		    }
	    }
	    
	    [XmlAttribute]
	    public Double y {
		    get { return yField; }
		    set {
			    if (this.yField == value)
				    return;
			    this.yField = value;
			    this.RaisePropertyChanged("y");
		    }
	    }
	    
	    [XmlAttribute]
	    public Double z {
		    get { return zField; }
		    set {
			    if (this.zField == value)
				    return;
			    this.zField = value;
			    this.RaisePropertyChanged("z");
		    }
	    }
	    
	    [XmlIgnore]
	    public bool zSpecified {
		    get { return zFieldSpecified; }
		    set {
			    if (this.zFieldSpecified == value)
				    return;
			    this.zFieldSpecified = value;
			    this.RaisePropertyChanged("zSpecified");
		    }
	    }
	}

	
	[Serializable]
	[XmlInclude(typeof(PlainGeometryCollection))]
	[XmlInclude(typeof(PlainMultiPolygon))]
	[XmlInclude(typeof(PlainMultiLineString))]
	[XmlInclude(typeof(PlainMultiPoint))]
	[XmlInclude(typeof(PlainPolygon))]
	[XmlInclude(typeof(PlainPoint))]
	[XmlInclude(typeof(PlainLinearRing))]
	[XmlInclude(typeof(PlainLineString))]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	public class PlainGeometryBase : TransientVO {
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class PlainGeometryCollection : PlainGeometryBase {
	    private PlainGeometryBase[] wrappedGeometriesField;

	    [XmlArray(IsNullable=true, Order=0)]
	    public PlainGeometryBase[] wrappedGeometries {
		    get { return wrappedGeometriesField; }
		    set {
			    if (object.Equals(this.wrappedGeometriesField, value))
				    return;
			    this.wrappedGeometriesField = value;
			    this.RaisePropertyChanged("wrappedGeometries");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class PlainMultiPolygon : PlainGeometryBase {
	    private PlainPolygon[] wrappedPolygonsField;

	    [XmlArray(IsNullable=true, Order=0)]
	    public PlainPolygon[] wrappedPolygons {
		    get { return wrappedPolygonsField; }
		    set {
			    if (object.Equals(this.wrappedPolygonsField, value))
				    return;
			    this.wrappedPolygonsField = value;
			    this.RaisePropertyChanged("wrappedPolygons");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class PlainPolygon : PlainGeometryBase {
	    private PlainLinearRing[] wrappedLinearRingsField;

	    [XmlArray(IsNullable=true, Order=0)]
	    public PlainLinearRing[] wrappedLinearRings {
		    get { return wrappedLinearRingsField; }
		    set {
			    if (object.Equals(this.wrappedLinearRingsField, value))
				    return;
			    this.wrappedLinearRingsField = value;
			    this.RaisePropertyChanged("wrappedLinearRings");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class PlainLinearRing : PlainGeometryBase {
	    private PlainPoint[] wrappedPointsField;

	    [XmlArray(IsNullable=true, Order=0)]
	    public PlainPoint[] wrappedPoints {
		    get { return wrappedPointsField; }
		    set {
			    if (object.Equals(this.wrappedPointsField, value))
				    return;
			    this.wrappedPointsField = value;
			    this.RaisePropertyChanged("wrappedPoints");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class PlainMultiLineString : PlainGeometryBase {
	    private PlainLineString[] wrappedLineStringsField;

	    [XmlArray(IsNullable=true, Order=0)]
	    public PlainLineString[] wrappedLineStrings {
		    get { return wrappedLineStringsField; }
		    set {
			    if (object.Equals(this.wrappedLineStringsField, value))
				    return;
			    this.wrappedLineStringsField = value;
			    this.RaisePropertyChanged("wrappedLineStrings");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class PlainLineString : PlainGeometryBase {
	    private PlainPoint[] wrappedPointsField;

	    [XmlArray(IsNullable=true, Order=0)]
	    public PlainPoint[] wrappedPoints {
		    get { return wrappedPointsField; }
		    set {
			    if (object.Equals(this.wrappedPointsField, value))
				    return;
			    this.wrappedPointsField = value;
			    this.RaisePropertyChanged("wrappedPoints");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class PlainMultiPoint : PlainGeometryBase {
	    private PlainPoint[] wrappedPointsField;

	    [XmlArray(IsNullable=true, Order=0)]
	    public PlainPoint[] wrappedPoints {
		    get { return wrappedPointsField; }
		    set {
			    if (object.Equals(this.wrappedPointsField, value))
				    return;
			    this.wrappedPointsField = value;
			    this.RaisePropertyChanged("wrappedPoints");
		    }
	    }
	}

	
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[XmlInclude(typeof(Polygon))]
	[XmlInclude(typeof(LinearRing))]
	[XmlInclude(typeof(GeometryCollection))]
	[XmlInclude(typeof(MultiPolygon))]
	[XmlInclude(typeof(MultiPoint))]
	[XmlInclude(typeof(Point))]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[XmlInclude(typeof(LineString))]
	[XmlInclude(typeof(MultiLineString))]
	public abstract class EncodedGeometry : EncodedGeometryBase {
	    private KML kmlField;
	    private Byte[] wkbField;
	    private String wktField = null;

	    [XmlElement(IsNullable=true, Order=0)]
	    public KML kml {
		    get { return kmlField; }
		    set {
			    if (object.Equals(this.kmlField, value))
				    return;
			    this.kmlField = value;
			    this.RaisePropertyChanged("kml");
		    }
	    }
	    
	    [XmlAttribute(DataType="base64Binary")]
	    public Byte[] wkb {
		    get { return wkbField; }
		    set {
			    if (object.Equals(this.wkbField, value))
				    return;
			    this.wkbField = value;
			    this.RaisePropertyChanged("wkb");
		    }
	    }
	    
	    [XmlAttribute]
	    public String wkt {
		    get { return wktField; }
		    set {
			    if (string.Equals(this.wktField, value))
				    return;
			    this.wktField = value;
			    this.RaisePropertyChanged("wkt");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class KML : TransientVO {
	    private String[] wrappedPlacemarksField;
	    private String kmlField = null;

	    [XmlArray(IsNullable=true, Order=0)]
	    [XmlArrayItem("String", Namespace="http://wrappertypes.service.jabba.ptvag.com")]
	    public String[] wrappedPlacemarks {
		    get { return wrappedPlacemarksField; }
		    set {
			    if (object.Equals(this.wrappedPlacemarksField, value))
				    return;
			    this.wrappedPlacemarksField = value;
			    this.RaisePropertyChanged("wrappedPlacemarks");
		    }
	    }
	    
	    [XmlAttribute]
	    public String kml {
		    get { return kmlField; }
		    set {
			    if (string.Equals(this.kmlField, value))
				    return;
			    this.kmlField = value;
			    this.RaisePropertyChanged("kml");
		    }
	    }
	}

	
	[Serializable]
	[XmlInclude(typeof(LinearRing))]
	[XmlInclude(typeof(Polygon))]
	[XmlInclude(typeof(GeometryCollection))]
	[XmlInclude(typeof(Point))]
	[XmlInclude(typeof(MultiPoint))]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[XmlInclude(typeof(MultiLineString))]
	[XmlInclude(typeof(MultiPolygon))]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[XmlInclude(typeof(LineString))]
	[XmlInclude(typeof(EncodedGeometry))]
	public abstract class EncodedGeometryBase : TransientVO {
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class GeometryCollection : EncodedGeometry {
	    private PlainGeometryCollection geometryCollectionField;

	    [XmlElement(IsNullable=true, Order=0)]
	    public PlainGeometryCollection geometryCollection {
		    get { return geometryCollectionField; }
		    set {
			    if (object.Equals(this.geometryCollectionField, value))
				    return;
			    this.geometryCollectionField = value;
			    this.RaisePropertyChanged("geometryCollection");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class MultiPolygon : EncodedGeometry {
	    private PlainMultiPolygon multiPolygonField;

	    [XmlElement(IsNullable=true, Order=0)]
	    public PlainMultiPolygon multiPolygon {
		    get { return multiPolygonField; }
		    set {
			    if (object.Equals(this.multiPolygonField, value))
				    return;
			    this.multiPolygonField = value;
			    this.RaisePropertyChanged("multiPolygon");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class MultiLineString : EncodedGeometry {
	    private PlainMultiLineString multiLineStringField;

	    [XmlElement(IsNullable=true, Order=0)]
	    public PlainMultiLineString multiLineString {
		    get { return multiLineStringField; }
		    set {
			    if (object.Equals(this.multiLineStringField, value))
				    return;
			    this.multiLineStringField = value;
			    this.RaisePropertyChanged("multiLineString");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class MultiPoint : EncodedGeometry {
	    private PlainMultiPoint multiPointField;

	    [XmlElement(IsNullable=true, Order=0)]
	    public PlainMultiPoint multiPoint {
		    get { return multiPointField; }
		    set {
			    if (object.Equals(this.multiPointField, value))
				    return;
			    this.multiPointField = value;
			    this.RaisePropertyChanged("multiPoint");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class LineString : EncodedGeometry {
	    private PlainLineString lineStringField;

	    [XmlElement(IsNullable=true, Order=0)]
	    public PlainLineString lineString {
		    get { return lineStringField; }
		    set {
			    if (object.Equals(this.lineStringField, value))
				    return;
			    this.lineStringField = value;
			    this.RaisePropertyChanged("lineString");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class Polygon : EncodedGeometry {
	    private PlainPolygon polygonField;

	    [XmlElement(IsNullable=true, Order=0)]
	    public PlainPolygon polygon {
		    get { return polygonField; }
		    set {
			    if (object.Equals(this.polygonField, value))
				    return;
			    this.polygonField = value;
			    this.RaisePropertyChanged("polygon");
		    }
	    }
	}

	
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1590.0")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://common.xserver.ptvag.com")]
	[DesignerCategory("code")]
	public class LinearRing : EncodedGeometry {
	    private PlainLinearRing linearRingField;

	    [XmlElement(IsNullable=true, Order=0)]
	    public PlainLinearRing linearRing {
		    get { return linearRingField; }
		    set {
			    if (object.Equals(this.linearRingField, value))
				    return;
			    this.linearRingField = value;
			    this.RaisePropertyChanged("linearRing");
		    }
	    }
	}


}
#pragma warning restore 0169, 0219, 1591
#pragma warning restore 3021, 3008
