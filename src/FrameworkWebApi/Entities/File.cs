/*
 * A file record with name, extension, size and raw byte content, plus the inherited audit fields.
 */
namespace FrameworkWebApi.Entities
{
    public class File : EntityNH
    {
        public virtual string Nome { get; set; }
        public virtual string Extensao { get; set; }
        public virtual decimal Tamanho { get; set; }
        public virtual byte[] Conteudo { get; set; }
    }
}
