using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Web.Util;
using FrameworkWebApi.Utilities.Builders;
using FrameworkWebApi.Utilities.Files;
using OfficeOpenXml;
using Xunit;

namespace FrameworkWebApi.Tests
{
    public class FileDownloadTests
    {
        public FileDownloadTests()
        {
            // Outside a site, Mono's HttpUtility reads its encoder from a web configuration that then hides App.config.
            HttpEncoder.Current = new HttpEncoder();
        }

        private static HttpResponseMessage Execute(FileResult result)
        {
            return result.ExecuteAsync(CancellationToken.None).Result;
        }

        /// <summary>
        /// The TABLENAME column tags each row with its table. The Excel export drops it unless
        /// ExcelUseTableName is called.
        /// </summary>
        private static DataTable Table(string name, params string[] nomes)
        {
            var table = new DataTable();
            table.Columns.Add("TABLENAME");
            table.Columns.Add("Nome");
            foreach (var nome in nomes)
            {
                table.Rows.Add(name, nome);
            }
            return table;
        }

        private static ExcelWorkbook Workbook(FileResult result)
        {
            return new ExcelPackage(new MemoryStream(Execute(result).Content.ReadAsByteArrayAsync().Result)).Workbook;
        }

        [Fact]
        public void ByteArray_BecomesAnAttachment()
        {
            var bytes = new byte[] { 1, 2, 3 };

            var response = Execute(FileDownload.Build.ByteArray(bytes).FileName("relatório \"final\".pdf").AddCookie());

            Assert.Equal(bytes, response.Content.ReadAsByteArrayAsync().Result);
            Assert.Equal("attachment", response.Content.Headers.ContentDisposition.DispositionType);
            // Double quotes are removed and the name is URL-encoded as UTF-8: "ó" becomes %c3%b3
            // and the space becomes %20.
            Assert.Equal("relat%c3%b3rio%20final.pdf", response.Content.Headers.ContentDisposition.FileName);
            Assert.Equal("application/pdf", response.Content.Headers.ContentType.MediaType);
            // Only AddCookie adds Set-Cookie. The Base64 response below carries none.
            Assert.Equal("fileDownload=true; path=/", response.Headers.GetValues("Set-Cookie").Single());

            var base64 = Execute(FileDownload.Build.ByteArray(bytes).FileName("dados.txt").ConvertToBase64());
            // Bytes 1, 2, 3 encode to "AQID". The content type follows the .txt extension, not the
            // content.
            Assert.Equal("AQID", base64.Content.ReadAsStringAsync().Result);
            Assert.Equal("text/plain", base64.Content.Headers.ContentType.MediaType);
            Assert.False(base64.Headers.Contains("Set-Cookie"));
        }

        [Fact]
        public void Excel_HasASheetPerTable_WithoutTheTableNameColumnUnlessAsked()
        {
            var dataSet = new DataSet();
            dataSet.Tables.Add(Table("CLIENTES", "Ana", "Bruno"));
            dataSet.Tables.Add(Table("PEDIDOS", "Pedido 1"));

            var fromDataSet = Workbook(FileDownload.Build.ExcelDataSource(dataSet).FileName("clientes.xlsx"));
            var fromTable = Workbook(FileDownload.Build.ExcelDataSource(Table("CLIENTES", "Ana")).ExcelUseTableName().FileName("clientes.xlsx"));

            // Sheets are named Tab1, Tab2… in table order, not after TABLENAME.
            Assert.Equal(new[] { "Tab1", "Tab2" }, fromDataSet.Worksheets.Select(w => w.Name));
            // Row 1 holds the column headers and data starts at row 2, so the second client lands
            // in A3.
            Assert.Equal("Nome", fromDataSet.Worksheets["Tab1"].Cells["A1"].Text);
            Assert.Equal("Bruno", fromDataSet.Worksheets["Tab1"].Cells["A3"].Text);
            Assert.Equal("Pedido 1", fromDataSet.Worksheets["Tab2"].Cells["A2"].Text);
            // With ExcelUseTableName, TABLENAME stays as column A and the data moves to column B.
            Assert.Equal("TABLENAME", fromTable.Worksheets["Tab1"].Cells["A1"].Text);
            Assert.Equal("Ana", fromTable.Worksheets["Tab1"].Cells["B2"].Text);
        }

        [Fact]
        public void MissingBytesOrFileName_Throw()
        {
            // Missing bytes, a missing file name, or an Excel flag without a data source each
            // throw ArgumentException when the result is executed.
            Assert.Throws<ArgumentException>(() => Execute(FileDownload.Build.FileName("vazio.pdf")));
            Assert.Throws<ArgumentException>(() => Execute(FileDownload.Build.ByteArray(new byte[] { 1 })));
            Assert.Throws<ArgumentException>(() => Execute(FileDownload.Build.ExcelUseTableName().FileName("vazio.xlsx")));
        }
    }
}
