/*
 * Lets a Web API request through when its token leads to a session whose LoggedIn value is true.
 * In every other case it allows the request only if the attribute's Roles text contains
 * ExternalyAuthorized.
 */
using Common.DAO;
using Common.Mapper;
using Common.Timing;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Controllers;

namespace Common.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class AuthorizeUserWebAPIAttribute : AuthorizeAttribute
    {

        protected override bool IsAuthorized(HttpActionContext actionContext)
        {
            var requestToken = Common.General.SyneRex.ID(actionContext.Request);

            // Roles is one comma-separated string, so this is a substring test: Roles =
            // "Admin,ExternalyAuthorized" passes.
            if (string.IsNullOrEmpty(requestToken))
            {
                // kiem tra neu la externaly authorize roles
                return Roles.Contains("ExternalyAuthorized");
            }

            dynamic session = null;
            try
            {
                session = JsonConvert.DeserializeObject(SessionManager.Instance.GetSession(requestToken, "127.0.0.1"));

                if (session["CurrentUser"] != null)
                {
                    // A CurrentUser value that can't be read as a User throws here, which sends
                    // the request to the fallback below.
                    JsonConvert.DeserializeObject<User>(session["CurrentUser"].ToString());
                }
            }
            catch
            {
                return Roles.Contains("ExternalyAuthorized");
            }

            if (session["LoggedIn"] == null)
            {
                return Roles.Contains("ExternalyAuthorized");
            }

            if (((bool)session["LoggedIn"]) == false)
            {
                return Roles.Contains("ExternalyAuthorized");
            }

            // The session's LoggedIn flag is the only condition here; Roles is not checked at this
            // point.
            return true;
        }
    }


}
