/*
 * Before each action runs, reads the Reference-Year header into a new ReferenceContext and stores
 * it in the call-wide Context. Code later in the request sees the requested year there.
 */
using FrameworkWebApi.Security;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace FrameworkWebApi.Filters
{
    public class ReferenceContextActionFilterAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            base.OnActionExecuting(actionContext);

            IEnumerable<string> headerValues;
            ReferenceContext referenceContext = new ReferenceContext();

            if (actionContext.Request.Headers.TryGetValues("Reference-Year", out headerValues))
            {
                int year;
                string headerValue = headerValues.First();

                // Only the first header value is used. A non-numeric value leaves year at 0, and
                // that 0 is still stored.
                int.TryParse(headerValue, out year);

                referenceContext.Year = year;
            }

            Context.Current.SetReference(referenceContext);
        }
    }
}
