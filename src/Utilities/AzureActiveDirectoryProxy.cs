/*
 * Sends user create and edit requests as JSON to routes under the configured issuer base URL. Each
 * call uses its own HttpClient and waits synchronously for the response. A non-success status
 * throws HttpResponseException carrying the response; otherwise the call returns the body read as
 * a string.
 */
using System.Configuration;
using System.Net.Http;
using System.Web.Http;
using FrameworkWebApi.Models;

namespace FrameworkWebApi.Utilities
{
    public static class AzureActiveDirectoryProxy
    {
        /// <summary>
        /// Read from app settings once, when the class is first used, and shared by both calls.
        /// </summary>
        private static string _issuer = ConfigurationManager.AppSettings["ISSUER"];

        public static string CreateUser(AzureActiveDirectoryDataAccountModel azureAdDataAccount)
        {
            using (var httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Clear();

                HttpResponseMessage response = httpClient.PostAsJsonAsync(_issuer + "/api/azureactivedirectory/CreateUser", azureAdDataAccount).Result;

                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpResponseException(response);
                }

                return response.Content.ReadAsAsync<string>().Result;
            }
        }

        public static string EditUser(AzureActiveDirectoryDataAccountModel azureAdDataAccount)
        {
            using (var httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Clear();

                // Edit uses PUT where create uses POST. Both read a string body on success.
                HttpResponseMessage response = httpClient.PutAsJsonAsync(_issuer + "/api/azureactivedirectory/EditUser", azureAdDataAccount).Result;
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpResponseException(response);
                }

                return response.Content.ReadAsAsync<string>().Result;
            }
        }
    }
}
