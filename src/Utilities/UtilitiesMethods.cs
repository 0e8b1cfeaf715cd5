/*
 * Throws an HttpResponseException with the given status code and never returns normally. A
 * non-blank message is wrapped in ModelMensagemSistemaTO and serialized as a UTF-8 JSON body.
 */
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Web.Http;
using FrameworkWebApi.Models;
using Newtonsoft.Json;

namespace FrameworkWebApi.Utilities
{
    public class UtilitiesMethods
    {
        public static void TriggerHttpResponseException(HttpStatusCode httpStatusCode, string message = "")
        {
            var responseMessage = new HttpResponseMessage(httpStatusCode);

            // An empty or whitespace-only message leaves the response without content, so only the
            // status code is sent.
            if (!string.IsNullOrWhiteSpace(message))
            {
                var msgObject = new ModelMensagemSistemaTO<string>(message);
                var msgObjectJson = JsonConvert.SerializeObject(msgObject);

                responseMessage.Content = new StringContent(msgObjectJson, Encoding.UTF8, "application/json");
            }

            throw new HttpResponseException(responseMessage);
        }
    }
}
