using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace WellaVo.Data.XLocate {
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[DebuggerStepThrough]
	[MessageContract(WrapperName = "watchJobResponse", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	public class watchJobResponse {
		[MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
		[XmlElement(IsNullable = true)]
		public Job result;
		public watchJobResponse() {
		}
		public watchJobResponse(Job result) {
			this.result = result;
		}
	}
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[DebuggerStepThrough]
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[MessageContract(WrapperName = 	"deleteJob", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
	public class deleteJobRequest {
		[MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
		[XmlElement(IsNullable = true)]
		public string String_1;
		[MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 1)]
		[XmlElement(IsNullable = true)]
		public CallerContext CallerContext_2;
		public deleteJobRequest() {
		}
		public deleteJobRequest(string String_1, CallerContext CallerContext_2) {
			this.String_1 = String_1;
			this.CallerContext_2 = CallerContext_2;
		}
	}
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[MessageContract(WrapperName = "deleteJobResponse", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
	[DebuggerStepThrough]
	public class deleteJobResponse {
		[XmlElement(IsNullable = true)]
		[MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
		public Job result;
		public deleteJobResponse() {
		}
		public deleteJobResponse(Job result) {
			this.result = result;
		}
	}
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[DebuggerStepThrough]
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[MessageContract(WrapperName = "stopJob", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
	public class stopJobRequest {
		[MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
		[XmlElement(IsNullable = true)]
		public string String_1;
		[XmlElement(IsNullable = true)]
		[MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 1)]
		public CallerContext CallerContext_2;
		public stopJobRequest() {
		}
		public stopJobRequest(string String_1, CallerContext CallerContext_2) {
			this.String_1 = String_1;
			this.CallerContext_2 = CallerContext_2;
		}
	}
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[DebuggerStepThrough]
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[MessageContract(WrapperName = "stopJobResponse", WrapperNamespace = "http://types.xlocate.xserver.ptvag.com", IsWrapped = true)]
	public class stopJobResponse {
		[XmlElement(IsNullable = true)]
		[MessageBodyMember(Namespace = "http://types.xlocate.xserver.ptvag.com", Order = 0)]
		public Job result;
		public stopJobResponse() {
		}
		public stopJobResponse(Job result) {
			this.result = result;
		}
	}
}
