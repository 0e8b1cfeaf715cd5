// Stand-in for the identity server's sign-in (the ISSUER setting names the real one, which is not here): the real
// bearer tokens are signed by that server. Here, for "Authorization: Bearer <token>", the token is the Base64 of a
// JSON object with nameid, given_name, family_name, aud and role (a list; an application token leaves out the names),
// and the request's principal becomes a ClaimsPrincipal with those claims. A request without such a header stays
// anonymous.
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using FrameworkWebApi.Utilities;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    public class BearerTokenHandler : DelegatingHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var authorization = request.Headers.Authorization;

            if (authorization != null && authorization.Scheme == "Bearer")
            {
                var token = JObject.Parse(authorization.Parameter.Base64Decode());
                var types = new Dictionary<string, string> { { "nameid", ClaimTypes.NameIdentifier }, { "given_name", ClaimTypes.GivenName }, { "family_name", ClaimTypes.Surname }, { "aud", "aud" } };
                var claims = types.Where(type => token[type.Key] != null).Select(type => new Claim(type.Value, (string)token[type.Key]))
                    .Concat(token["role"].Select(role => new Claim(ClaimTypes.Role, (string)role)));
                var principal = new ClaimsPrincipal(new ClaimsIdentity(claims, "Bearer"));

                request.GetRequestContext().Principal = principal;
                Thread.CurrentPrincipal = principal;
            }

            return base.SendAsync(request, cancellationToken);
        }
    }
}
