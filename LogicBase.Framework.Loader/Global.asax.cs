using System;
using System.Web;
using System.Security.Principal;

namespace LogicBase.Framework.Loader
{
    public class Global : System.Web.HttpApplication
    {
        protected void Application_Start(Object sender, EventArgs e)
        {
            LoaderBaseClass.InitializeLoader();
        }

        protected void Application_Error(Object sender, EventArgs e)
        {
            HttpContext ctx = HttpContext.Current;
            Exception exc = ctx.Server.GetLastError();
            Server.ClearError();

            // Pass to the custom error page, in the request's items: not every request has session state
            ctx.Items["LastError"] = exc;
            Server.Transfer("ErrorPage.aspx");
        }

        protected void Application_End(Object sender, EventArgs e)
        {
        }

    }
}
