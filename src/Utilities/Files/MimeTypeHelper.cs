using System.IO;
using System.Linq;
using System.Web;

namespace FrameworkWebApi.Utilities.Files
{
    public static class MimeTypeHelper
    {
        public static string GetMimeType(string fileName)
        {
            return MimeMapping.GetMimeMapping(fileName);
        }

        public static string GetFileNameProcessed(string fileName, string replacement)
        {
            return Path.GetInvalidFileNameChars().Aggregate(fileName, (name, c) => name.Replace(c.ToString(), replacement));
        }
    }
}
