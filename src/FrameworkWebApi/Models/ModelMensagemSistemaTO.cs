/*
 * Generic wrapper holding a single message of any type T, given at construction and settable
 * afterwards.
 */
namespace FrameworkWebApi.Models
{
    public class ModelMensagemSistemaTO<T>
    {
        public ModelMensagemSistemaTO(T mensagem)
        {
            Mensagem = mensagem;
        }

        public T Mensagem { get; set; }
    }
}
