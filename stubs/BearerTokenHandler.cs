// Stand-in for the identity server's sign-in (the ISSUER setting names the real one, which is not here): the real
// bearer tokens are signed by that server. Here, for "Authorization: Bearer <token>", the token is the Base64 of a
// JSON object with nameid, given_name, family_name, aud and role (a list), and the request's principal becomes a
// ClaimsPrincipal with those claims. A request without such a header stays anonymous.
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
                var claims = new[]
                {
                    new Claim(ClaimTypes.NameIdentifier, (string)token["nameid"]),
                    new Claim(ClaimTypes.GivenName, (string)token["given_name"]),
                    new Claim(ClaimTypes.Surname, (string)token["family_name"]),
                    new Claim("aud", (string)token["aud"])
                }.Concat(token["role"].Select(role => new Claim(ClaimTypes.Role, (string)role)));
                var principal = new ClaimsPrincipal(new ClaimsIdentity(claims, "Bearer"));

                request.GetRequestContext().Principal = principal;
                Thread.CurrentPrincipal = principal;
            }

            return base.SendAsync(request, cancellationToken);
        }
    }
}
