/*
 * Web API action result that sends a byte array as a file attachment, either as raw bytes or as a
 * Base64 string. The content type is derived from the file name, and a cookie can be added.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;

namespace FrameworkWebApi.Utilities.Files
{
    public class FileResult : IHttpActionResult
    {
        private readonly byte[] _byteArray;
        private readonly string _fileName;
        private readonly bool _convertToBase64;
        private readonly bool _addCookie;

        public FileResult(byte[] byteArray, string fileName, bool convertToBase64 = false, bool addCookie = false)
        {
            _byteArray = byteArray;
            // Double quotes are removed from the name; a null name throws a NullReferenceException
            // here.
            _fileName = fileName.Replace("\"", "");
            _convertToBase64 = convertToBase64;
            _addCookie = addCookie;
        }

        public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            // The token stops the work only if it is cancelled before the task starts.
            return Task.Run(() =>
            {
                var response = new HttpResponseMessage(HttpStatusCode.OK)
                {
                    Content = _convertToBase64
                        ? new StringContent(Convert.ToBase64String(_byteArray))
                        : new ByteArrayContent(_byteArray)
                };

                // UrlPathEncode escapes spaces and non-ASCII characters; for example, "my
                // report.xlsx" becomes "my%20report.xlsx".
                response.Content.Headers.ContentDisposition =
                    new ContentDispositionHeaderValue("attachment")
                    {
                        FileName = HttpUtility.UrlPathEncode(_fileName)
                    };

                var mimeType = MimeTypeHelper.GetMimeType(_fileName);

                // Replaces the text/plain type that StringContent sets, so Base64 output is also
                // labeled with the file's MIME type.
                response.Content.Headers.ContentType = new MediaTypeHeaderValue(mimeType);

                if (_addCookie)
                {
                    // Adds fileDownload=true with path /, so the browser sends it back on every
                    // path of the site.
                    var cookies = new List<CookieHeaderValue>
                    {
                        new CookieHeaderValue("fileDownload", "true")
                        {
                            Path = "/"
                        }
                    };
                    response.Headers.AddCookies(cookies);
                }

                return response;
            }, cancellationToken);
        }
    }
}
