/*
 * Lets a configured builder convert implicitly to a FileResult, running Download and its checks at
 * the moment of conversion.
 */
using FrameworkWebApi.Utilities.Files;

namespace FrameworkWebApi.Utilities.Builders
{
    public class FileDownload : FileFluentBuilder<FileDownload>
    {
        public static implicit operator FileResult(FileDownload fileDownloadBuilder)
        {
            return fileDownloadBuilder.Download();
        }
    }
}
