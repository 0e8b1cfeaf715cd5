/*
 * Forwards user account create and edit requests to a remote HTTP service whose base address comes
 * from the ISSUER app setting. Each of the three methods creates its own HttpClient, sends the
 * account model as JSON, blocks on the result and returns the response body read as a string. A
 * non-success status is thrown as an HttpResponseException that carries the response. Transport
 * failures surfaced as an AggregateException are handed to UtilitiesMethods as a 500 with all
 * inner messages joined.
 */
using System;
using System.Configuration;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using FrameworkWebApi.Models;

namespace FrameworkWebApi.Utilities
{
    public static class ActiveDirectoryProxy
    {
        /// <summary>
        /// Read once, when the type is first used; changing the setting afterwards has no effect
        /// until the process restarts.
        /// </summary>
        private static string _issuer = ConfigurationManager.AppSettings["ISSUER"];

        public static string CreateUser(ActiveDirectoryDataAccountModel adDataAccount)
        {
            using (var httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Clear();
                HttpResponseMessage response = new HttpResponseMessage();

                // ServicePointManager is process-wide, so this forces TLS 1.2 for every later
                // connection in the application, not just this request.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                try
                {
                    // Blocking on .Result wraps network or timeout failures in an
                    // AggregateException, which is why that is the type caught below.
                    response = httpClient.PostAsJsonAsync(_issuer + "/api/activedirectory/CreateUser", adDataAccount).Result;

                    if (!response.IsSuccessStatusCode)
                    {
                        // This exception is not an AggregateException, so it passes the catch and
                        // reaches the caller with the remote status and body intact.
                        throw new HttpResponseException(response);
                    }
                }
                catch (AggregateException exception)
                {
                    string erro = "";
                    // Each inner exception contributes one line, so a single failure yields its
                    // message followed by CRLF.
                    foreach (var item in exception.InnerExceptions)
                    {
                        erro += item.Message + "\r\n";
                    }

                    UtilitiesMethods.TriggerHttpResponseException(HttpStatusCode.InternalServerError, erro);
                }

                // The body is deserialized by the Web API formatters as a single JSON string
                // value.
                return response.Content.ReadAsAsync<string>().Result;
            }
        }

        public static string EditUser(ActiveDirectoryDataAccountModel adDataAccount)
        {
            using (var httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Clear();
                HttpResponseMessage response = new HttpResponseMessage();

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                try
                {
                    // Same flow as CreateUser, but sent with PUT to the EditUser route.
                    response = httpClient.PutAsJsonAsync(_issuer + "/api/activedirectory/EditUser", adDataAccount).Result;

                    if (!response.IsSuccessStatusCode)
                    {
                        throw new HttpResponseException(response);
                    }
                }
                catch (AggregateException exception)
                {
                    string erro = "";
                    foreach (var item in exception.InnerExceptions)
                    {
                        erro += item.Message + "\r\n";
                    }

                    UtilitiesMethods.TriggerHttpResponseException(HttpStatusCode.InternalServerError, erro);
                }

                return response.Content.ReadAsAsync<string>().Result;
            }
        }

        public static string EditUserInfo(ActiveDirectoryDataAccountModel adDataAccount)
        {
            using (var httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Clear();
                HttpResponseMessage response = new HttpResponseMessage();

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                try
                {
                    // Same flow as EditUser, but sent to the EditUserInfo route.
                    response = httpClient.PutAsJsonAsync(_issuer + "/api/activedirectory/EditUserInfo", adDataAccount).Result;

                    if (!response.IsSuccessStatusCode)
                    {
                        throw new HttpResponseException(response);
                    }
                }
                catch (AggregateException exception)
                {
                    string erro = "";
                    foreach (var item in exception.InnerExceptions)
                    {
                        erro += item.Message + "\r\n";
                    }

                    UtilitiesMethods.TriggerHttpResponseException(HttpStatusCode.InternalServerError, erro);
                }

                return response.Content.ReadAsAsync<string>().Result;
            }
        }
    }
}
