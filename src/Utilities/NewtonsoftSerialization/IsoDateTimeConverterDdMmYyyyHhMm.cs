using Newtonsoft.Json.Converters;

namespace FrameworkWebApi.Utilities.NewtonsoftSerialization
{
    /// <summary>
    /// Class responsible to execute the formatting from ISO FORMAT
    /// </summary>
    public class IsoDateTimeConverterDdMmYyyyyHhMm : IsoDateTimeConverter
    {
        public IsoDateTimeConverterDdMmYyyyyHhMm()
        {
            // Date plus 24-hour time joined by " - "; seconds are not written, so they are lost on
            // a round trip.
            DateTimeFormat = "dd/MM/yyyy - HH:mm";
        }
    }
}
