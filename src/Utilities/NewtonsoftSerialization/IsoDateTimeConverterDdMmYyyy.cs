using Newtonsoft.Json.Converters;

namespace FrameworkWebApi.Utilities.NewtonsoftSerialization
{
    /// <summary>
    /// Class responsible to execute the formatting from ISO FORMAT
    /// </summary>
    public class IsoDateTimeConverterDdMmYyyyy : IsoDateTimeConverter
    {
        public IsoDateTimeConverterDdMmYyyyy()
        {
            // Day first with a four-digit year and no time; the same pattern is used when reading
            // JSON.
            DateTimeFormat = "dd/MM/yyyy";
        }
    }
}
