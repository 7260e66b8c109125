// The WCF client of the xLocate service (the XLocateWS contract) with the operations that its
// callers use. Its endpoint is the client endpoint of contract "XLocate.XLocateWS" in the
// program's configuration (WellaVo/App.config).
#pragma warning disable 1591

namespace WellaVo.Data.XLocate {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class XLocateWSClient : System.ServiceModel.ClientBase<WellaVo.Data.XLocate.XLocateWS> {
        
        public XLocateWSClient() {
        }
        
        public WellaVo.Data.XLocate.AddressResponse findLocation(WellaVo.Data.XLocate.Location Location_1, WellaVo.Data.XLocate.SearchOptionBase[] ArrayOfSearchOptionBase_2, WellaVo.Data.XLocate.SortOption[] ArrayOfSortOption_3, WellaVo.Data.XLocate.ResultField[] ArrayOfResultField_4, WellaVo.Data.XLocate.CallerContext CallerContext_5) {
            WellaVo.Data.XLocate.findLocationRequest inValue = new WellaVo.Data.XLocate.findLocationRequest(Location_1, ArrayOfSearchOptionBase_2, ArrayOfSortOption_3, ArrayOfResultField_4, CallerContext_5);
            WellaVo.Data.XLocate.findLocationResponse retVal = base.Channel.findLocation(inValue);
            return retVal.result;
        }
        
        public System.Threading.Tasks.Task<WellaVo.Data.XLocate.findAddressByTextResponse> findAddressByTextAsync(string String_1, string String_2, WellaVo.Data.XLocate.SearchOptionBase[] ArrayOfSearchOptionBase_3, WellaVo.Data.XLocate.SortOption[] ArrayOfSortOption_4, WellaVo.Data.XLocate.ResultField[] ArrayOfResultField_5, WellaVo.Data.XLocate.CallerContext CallerContext_6) {
            WellaVo.Data.XLocate.findAddressByTextRequest inValue = new WellaVo.Data.XLocate.findAddressByTextRequest(String_1, String_2, ArrayOfSearchOptionBase_3, ArrayOfSortOption_4, ArrayOfResultField_5, CallerContext_6);
            return base.Channel.findAddressByTextAsync(inValue);
        }
    }
}

#pragma warning restore 1591
