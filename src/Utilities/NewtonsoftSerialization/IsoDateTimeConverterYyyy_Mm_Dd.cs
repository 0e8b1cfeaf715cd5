using Newtonsoft.Json.Converters;

namespace FrameworkWebApi.Utilities.NewtonsoftSerialization
{
    /// <summary>
    /// Classe responsável por executar a formatação de ISO FORMAT
    /// </summary>
    public class IsoDateTimeConverterYyyy_Mm_Dd : IsoDateTimeConverter
    {
        public IsoDateTimeConverterYyyy_Mm_Dd()
        {
            // Year first with no time of day; any time part is dropped when writing.
            DateTimeFormat = "yyyy-MM-dd";
        }
    }
}
