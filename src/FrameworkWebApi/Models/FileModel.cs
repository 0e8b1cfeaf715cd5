/*
 * An API file shape whose content is a string rather than bytes. It derives the full name, for
 * example "report" and "pdf" give "report.pdf", and looks up the MIME type from that name.
 */
using FrameworkWebApi.Utilities.Files;

namespace FrameworkWebApi.Models
{
    public class FileModel : Model
    {
        public string Nome { get; set; }
        public string Extensao { get; set; }
        public decimal Tamanho { get; set; }
        public string Conteudo { get; set; }

        public string NomeCompleto
        {
            get
            {
                return Nome + "." + Extensao;
            }
        }

        public string MimeType
        {
            get
            {
                return MimeTypeHelper.GetMimeType(NomeCompleto);
            }
        }
    }
}
