using Newtonsoft.Json.Converters;

namespace FrameworkWebApi.Utilities.NewtonsoftSerialization
{
    /// <summary>
    /// Classe responsável por executar a formatação de ISO FORMAT
    /// </summary>
    public class IsoDateTimeConverterHhMmSs : IsoDateTimeConverter
    {
        public IsoDateTimeConverterHhMmSs()
        {
            // Only the 24-hour time of day is written; the date part is not kept.
            DateTimeFormat = "HH:mm:ss";
        }
    }
}
