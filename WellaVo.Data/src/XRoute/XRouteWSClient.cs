// The WCF client of the xRoute service (the XRouteWS contract) with the operation that its
// callers use. Its endpoint is the client endpoint of contract "XRoute.XRouteWS" in the
// program's configuration (WellaVo/App.config); PTVRouteProvider sets its address from the
// setting XServer.XRouteUrl.
#pragma warning disable 1591

namespace WellaVo.Data.XRoute {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class XRouteWSClient : System.ServiceModel.ClientBase<WellaVo.Data.XRoute.XRouteWS> {
        
        public XRouteWSClient() {
        }
        
        public WellaVo.Data.XRoute.ExtendedRoute calculateExtendedRoute(WellaVo.Data.XRoute.WaypointDesc[] ArrayOfWaypointDesc_1, WellaVo.Data.XRoute.RoutingOption[] ArrayOfRoutingOption_2, WellaVo.Data.XRoute.ExceptionPath[] ArrayOfExceptionPath_3, WellaVo.Data.XRoute.ResultListOptions ResultListOptions_4, WellaVo.Data.XRoute.CountryInfoOptions CountryInfoOptions_5, WellaVo.Data.XRoute.CallerContext CallerContext_6) {
            WellaVo.Data.XRoute.calculateExtendedRouteRequest inValue = new WellaVo.Data.XRoute.calculateExtendedRouteRequest(ArrayOfWaypointDesc_1, ArrayOfRoutingOption_2, ArrayOfExceptionPath_3, ResultListOptions_4, CountryInfoOptions_5, CallerContext_6);
            WellaVo.Data.XRoute.calculateExtendedRouteResponse retVal = base.Channel.calculateExtendedRoute(inValue);
            return retVal.result;
        }
    }
}

#pragma warning restore 1591
