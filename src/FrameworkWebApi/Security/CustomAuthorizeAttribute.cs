/*
 * Web API authorization filter that, after the standard role check passes, copies the caller's
 * claims into a DataContext and stores it through Context.Current.SetData for later code in the
 * request. Role names are lowercased when the attribute is built, and the display name is built
 * from the given-name and surname claims.
 */
using FrameworkWebApi.Utilities;
using System;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Web.Http;
using System.Web.Http.Controllers;

namespace FrameworkWebApi.Security
{
    public class CustomAuthorizeAttribute : AuthorizeAttribute
    {
        public CustomAuthorizeAttribute(params string[] roles)
        {
            // Roles are joined as a comma list, e.g. ("Admin", "User") becomes "admin,user".
            Roles = string.Join(",", roles.Select(r => r.ToLower()));
        }

        public override void OnAuthorization(HttpActionContext actionContext)
        {
            base.OnAuthorization(actionContext);

            // The base check runs first, then IsAuthorized is asked again, so the context is only
            // populated for requests that pass the role check.
            if (IsAuthorized(actionContext))
            {
                var principal = ClaimsPrincipal.Current;

                // A name-identifier claim is required because it becomes the DataContext user
                // name.
                if (principal == null || principal.FindFirst(ClaimTypes.NameIdentifier) == null)
                {
                    UtilitiesMethods.TriggerHttpResponseException(HttpStatusCode.Unauthorized, "Authorization has been denied for this request.");
                }

                DataContext dataContext = new DataContext()
                {
                    UserName = principal.FindFirst(ClaimTypes.NameIdentifier).Value,
                    DisplayName = GetDisplayName(principal),
                    Claims = principal.Claims.ToDynamicObject()
                };

                // The client id comes from the dynamic claims object's "aud" member.
                dataContext.ClientId = dataContext.Claims.aud;

                Context.Current.SetData(dataContext);
            }
        }

        private string GetDisplayName(ClaimsPrincipal principal)
        {
            // Joins given name and surname when they differ, e.g. "Ana" and "Silva" give "Ana
            // Silva"; when they are equal, or both missing, only the given name (possibly null) is
            // returned.
            if (principal.FindFirst(ClaimTypes.GivenName)?.Value != principal.FindFirst(ClaimTypes.Surname)?.Value)
            {
                return principal.FindFirst(ClaimTypes.GivenName)?.Value + " " + principal.FindFirst(ClaimTypes.Surname)?.Value;
            }
            else
            {
                return principal.FindFirst(ClaimTypes.GivenName)?.Value;
            }
        }
    }
}
