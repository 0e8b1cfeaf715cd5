using System.Collections.Generic;
using System.Data;
using System.Linq;
using Exemplo.Entities;
using Exemplo.Models;
using FrameworkWebApi.DataAccess;
using FrameworkWebApi.DataAccess.ADO.Builders;
using FrameworkWebApi.DataAccess.NH;
using FrameworkWebApi.DataAccess.NH.FluentCustomTypes;
using FrameworkWebApi.Entities;
using FrameworkWebApi.Mappers;
using FrameworkWebApi.Utilities;
using FrameworkWebApi.Utilities.TypesSafe;
using Xunit;

namespace FrameworkWebApi.Tests
{
    public class Parametro : TypeSafeSqlParameters
    {
        public static readonly Parametro CLIENTE_ID = new Parametro(1, "@clienteId", DbType.Int32);
        public static readonly Parametro DESCRICAO = new Parametro(2, "@descricao", DbType.String);

        private Parametro(int value, string name, DbType dbType) : base(value, name, dbType)
        {
        }
    }

    public class Situacao : TypeSafeEnumGeneric<Situacao>
    {
        public static readonly Situacao ABERTO = new Situacao("A");
        public static readonly Situacao FECHADO = new Situacao("F");

        private Situacao(string id)
        {
            Id = id;
        }
    }

    public class Documento : Entity
    {
        public virtual Situacao Situacao { get; set; }
    }

    public class DocumentoMap : EntityMap<Documento>
    {
        public DocumentoMap()
        {
            Table("documento");
            Map(x => x.Situacao).Column("situacao").CustomType<TypeSafeEnumCustomType<Situacao>>();
        }
    }

    public class AdoTests
    {
        internal static int InsertPedido(int clienteId)
        {
            return NonQuery.Build.CommandText("INSERT INTO pedido (cliente_id, descricao) VALUES (@clienteId, @descricao)")
                .DbParameters(new[] { Parametro.CLIENTE_ID.GetDbParameter(clienteId), Parametro.DESCRICAO.GetDbParameter("Pedido") });
        }

        [Fact]
        public void NonQueryAndScalar_RunWithTypeSafeParameters()
        {
            var id = SiteTests.Post(SiteTests.Jose);

            Assert.Equal(1, InsertPedido(id));
            Assert.Equal(1L, Scalar.Build.CommandText("SELECT COUNT(*) FROM pedido WHERE cliente_id = @clienteId")
                .DbParameters(new[] { Parametro.CLIENTE_ID.GetDbParameter(id) }).ToObject());
        }

        [Fact]
        public void DataReader_HandsTheReaderToItsTransformer()
        {
            var id = SiteTests.Post(SiteTests.Jose);

            List<string> nomes = DataReader<List<string>>.Build
                .CommandText("SELECT nome FROM cliente WHERE id = @clienteId")
                .DbParameters(new[] { Parametro.CLIENTE_ID.GetDbParameter(id) })
                .Transformer(reader =>
                {
                    var lista = new List<string>();
                    while (reader.Read())
                    {
                        lista.Add(reader.SafeGetString(0));
                    }
                    return lista;
                });

            Assert.Equal(new[] { SiteTests.Jose.Nome }, nomes);
        }

        [Fact]
        public void FillDataTableAndDataSet_NameEachTableFromItsTableNameColumn()
        {
            var id = SiteTests.Post(SiteTests.Jose);
            InsertPedido(id);
            InsertPedido(id);

            DataTable table = FillDataTable.Build.CommandText("SELECT id, nome FROM cliente WHERE id = @clienteId")
                .DbParameters(new[] { Parametro.CLIENTE_ID.GetDbParameter(id) });
            DataSet dataSet = FillDataSet.Build
                .CommandText("SELECT 'clientes' AS TABLENAME, nome FROM cliente WHERE id = @clienteId; SELECT 'pedidos' AS TABLENAME, descricao FROM pedido WHERE cliente_id = @clienteId")
                .DbParameters(new[] { Parametro.CLIENTE_ID.GetDbParameter(id) });

            Assert.Equal(SiteTests.Jose.Nome, table.Rows.Cast<DataRow>().Single()["nome"]);
            Assert.Equal(new[] { "CLIENTES", "PEDIDOS" }, dataSet.Tables.Cast<DataTable>().Select(t => t.TableName));
            Assert.Equal(2, dataSet.GetDataTable("PEDIDOS").Rows.Count);
        }

        [Fact]
        public void TypeSafeEnumCustomType_SavesTheIdAndReadsTheItemBack()
        {
            NonQuery.Build.CommandText("CREATE TABLE IF NOT EXISTS documento (id INT AUTO_INCREMENT PRIMARY KEY, situacao CHAR(1))").Result();
            var documento = new Documento { Situacao = Situacao.FECHADO };

            new EntityRepository<Documento>().Save(documento);

            Assert.Same(Situacao.FECHADO, new EntityRepositoryBase<Documento>().Get(documento.Id).Situacao);
            Assert.Equal("F", Scalar.Build.CommandText("SELECT situacao FROM documento WHERE id = " + documento.Id).ToObject());
        }

        [Fact]
        public void HasManyToManyConverter_PutsTheExistingEntitiesIntoTheCollection()
        {
            var ids = new[] { SiteTests.Post(SiteTests.Jose), SiteTests.Post(SiteTests.Jose) };
            var mantido = new Cliente { Id = ids[0] };
            var destination = new List<Cliente> { new Cliente { Id = -1 }, mantido };

            var result = new CustomTypeHasManyToManyConverter<ClienteModel, Cliente>()
                .Convert(ids.Select(id => new ClienteModel { Id = id }).ToList(), destination, null);

            Assert.Equal(ids, result.Select(c => c.Id));
            Assert.Same(mantido, result[0]);
            Assert.Equal(SiteTests.Jose.Nome, result[1].Nome);
        }
    }
}
