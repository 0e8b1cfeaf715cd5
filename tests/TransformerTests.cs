/*
 * Tests the Transformer, which fills models from DataTable rows by matching TransformerProperty
 * names to column names, and TransformBase, which runs a general transformation followed by a
 * specific one. PedidoModel and ItemModel are the target shapes, and Pedidos builds tables with
 * matching columns. PedidosTransform records each call it receives, so the test can check both the
 * order of the calls and their arguments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FrameworkWebApi.DataAccess;
using FrameworkWebApi.Entities;
using FrameworkWebApi.Models;
using FrameworkWebApi.Utilities.TransformerFactory;
using Xunit;

namespace FrameworkWebApi.Tests
{
    [TransformerClass("pedido")]
    public class PedidoModel : BaseModel
    {
        [TransformerProperty("pedido")]
        public int Id { get; set; }

        [TransformerProperty("status")]
        public Status Status { get; set; }

        [TransformerProperty("desconto")]
        public decimal? Desconto { get; set; }

        /// <summary>
        /// This property has no column of its own; the tests expect one ItemModel per row of a
        /// grouped pedido, filled from the item column.
        /// </summary>
        public List<ItemModel> Itens { get; set; }
    }

    public class ItemModel : BaseModel
    {
        [TransformerProperty("item")]
        public string Nome { get; set; }
    }

    public class PedidosTransform : TransformBase<IList<PedidoModel>>
    {
        /// <summary>
        /// Records, in order, the marker of the general step and then every argument of the
        /// specific step.
        /// </summary>
        public readonly List<object> Chamadas = new List<object>();

        protected override IList<PedidoModel> ExecuteTransformation(IDictionary<string, DataTable> dataTables)
        {
            Chamadas.Add("transformation");
            return Transformer.Transform<PedidoModel>(dataTables["PEDIDOS"]);
        }

        protected override void ExecuteSpecificTransformation(IDictionary<TypeSafeSqlParameters, object> parameters, IList<PedidoModel> transferObject, params object[] adicionalValues)
        {
            // Appends the parameters, the model count and each additional value, so one model and
            // "extra" give parameters, 1, "extra".
            Chamadas.AddRange(new object[] { parameters, transferObject.Count }.Concat(adicionalValues));
        }
    }

    public class TransformerTests
    {
        private static DataTable Pedidos(params object[][] rows)
        {
            var table = new DataTable();
            // Typed object so that a test can put a string in it and make setting the int Id fail.
            table.Columns.Add("pedido", typeof(object));
            table.Columns.Add("status", typeof(int));
            table.Columns.Add("desconto", typeof(decimal));
            table.Columns.Add("item", typeof(string));
            foreach (var row in rows)
            {
                table.Rows.Add(row);
            }
            return table;
        }

        [Fact]
        public void Transform_FoldsTheRowsOfEachGroupIntoOneModel()
        {
            // Rows one and three share pedido 1 and fold into one model holding Caneta and
            // Caderno; row two becomes the second model, and its DBNull desconto becomes null.
            var pedidos = Transformer.Transform<PedidoModel>(Pedidos(
                new object[] { 1, 1, 2.5m, "Caneta" },
                new object[] { 2, DBNull.Value, DBNull.Value, "Lápis" },
                new object[] { 1, 1, 2.5m, "Caderno" }));

            Assert.Equal(new[] { 1, 2 }, pedidos.Select(p => p.Id));
            // A status of 1 is expected to read as INACTIVE and, below, a DBNull status as ACTIVE.
            Assert.Equal(Status.INACTIVE, pedidos[0].Status);
            Assert.Equal(2.5m, pedidos[0].Desconto);
            Assert.Equal(Status.ACTIVE, pedidos[1].Status);
            Assert.Null(pedidos[1].Desconto);
            Assert.Equal(new[] { "Caneta", "Caderno" }, pedidos[0].Itens.Select(i => i.Nome));
            // A null table yields an empty list rather than an exception.
            Assert.Empty(Transformer.Transform<PedidoModel>(null));
        }

        [Fact]
        public void Transform_ValueThatCannotBeSet_ThrowsNamingThePropertyAndClass()
        {
            var exception = Assert.Throws<ArgumentException>(() => Transformer.Transform<PedidoModel>(Pedidos(new object[] { "um", 0, 0m, "Caneta" })));

            Assert.StartsWith("Could not set the value on the property 'Id' at class 'PedidoModel'.", exception.Message);
        }

        [Fact]
        public void TransformBase_RunsTheTransformationThenTheSpecificOne()
        {
            var transform = new PedidosTransform();
            var parameters = new Dictionary<TypeSafeSqlParameters, object> { { Parametro.CLIENTE_ID, 7 } };

            var pedidos = transform.Transform(parameters, new Dictionary<string, DataTable> { { "PEDIDOS", Pedidos(new object[] { 1, 0, 0m, "Caneta" }) } }, "extra");

            Assert.Single(pedidos);
            Assert.Equal(new object[] { "transformation", parameters, 1, "extra" }, transform.Chamadas);
        }
    }
}
