/*
 * Web service that tells a caller what to invoke automatically: the timeout-and-escalation check
 * on this application's WorkflowManagementService endpoint.
 */
namespace Default {
    using LogicBase.Framework;

    using System;
    using System.Web.Services;
    
    
    [WebServiceAttribute(Namespace="www.transparentlogic.com")]
    public class AutoInvokeDelegateService : WebService {
        
        [WebMethod()]
        public virtual WebMethodTarget GetAutoInvokeTarget() {
            string baseUrl = Context.Request.Url.GetLeftPart(UriPartial.Authority) + Context.Request.ApplicationPath + @"/WorkflowManagementService.asmx";
            return new WebMethodTarget(baseUrl, "CheckTimeoutsAndEscalations");
        }
    }
}
