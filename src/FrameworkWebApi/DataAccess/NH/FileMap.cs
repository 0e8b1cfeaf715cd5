/*
 * Adds columns for a file's name, extension, size and content to the audited entity map, storing
 * the content as a binary blob of maximum length.
 */
using FrameworkWebApi.Entities;
using NHibernate.Type;

namespace FrameworkWebApi.DataAccess.NH
{
    public abstract class FileMap<T> : EntityNHMap<T> where T : File
    {
        public FileMap()
        {
            Map(x => x.Nome).Column("nome");
            Map(x => x.Extensao).Column("extensao");
            Map(x => x.Tamanho).Column("tamanho");
            Map(x => x.Conteudo).Column("conteudo").Length(int.MaxValue).CustomType<BinaryBlobType>();
        }
    }
}
