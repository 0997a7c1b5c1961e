/*
 * Web service class that adds no methods of its own.
 */
namespace Default {
    using System.Web.Services;
    
    
    [WebServiceAttribute(Namespace="www.transparentlogic.com")]
    public class composer_stub_svc : WebService {
    }
}
