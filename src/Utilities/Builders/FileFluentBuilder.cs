/*
 * Shared fluent steps for building a downloadable file. The content comes from raw bytes, from a
 * file on the server, or from a DataTable or DataSet rendered to an Excel workbook with EPPlus,
 * together with a file name and delivery flags. Each step sets protected fields and returns the
 * instance cast to the derived type T. Download turns the gathered state into a FileResult,
 * building the workbook first so that its bytes replace any set earlier.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using FrameworkWebApi.Utilities.Files;
using OfficeOpenXml;
using OfficeOpenXml.Table;

namespace FrameworkWebApi.Utilities.Builders
{
    public abstract class FileFluentBuilder<T> : FluentBuilder<T> where T : class, new()
    {
        protected byte[] _byteArray;
        protected string _fileName;
        protected bool _convertToBase64;
        protected bool _addCookie;
        protected DataTable _dataTable;
        protected DataSet _dataSet;
        protected bool _useTableName;
        /// <summary>
        /// Every Excel step sets this flag, so Download treats the request as Excel even if
        /// ExcelUseTableName was the only Excel step called.
        /// </summary>
        private bool _excelFile;

        public T ByteArray(byte[] byteArray)
        {
            _byteArray = byteArray;
            return this as T;
        }

        public T FileName(string fileName)
        {
            _fileName = fileName;
            return this as T;
        }

        public T ConvertToBase64()
        {
            _convertToBase64 = true;
            return this as T;
        }

        public T AddCookie()
        {
            _addCookie = true;
            return this as T;
        }

        public T FilePath(string path)
        {
            // Needs a live HttpContext: the virtual path is mapped to disk, the whole file is read
            // into memory, and the file name is taken from the physical path.
            var pathUrl = HttpContext.Current.Server.MapPath(path);
            _byteArray = File.ReadAllBytes(pathUrl);
            _fileName = Path.GetFileName(pathUrl);
            return this as T;
        }

        public T ExcelDataSource(DataTable dataSource)
        {
            _excelFile = true;
            _dataTable = dataSource;
            return this as T;
        }

        public T ExcelDataSource(DataSet dataSource)
        {
            _excelFile = true;
            _dataSet = dataSource;
            return this as T;
        }

        /// <summary>
        /// Keeps the TABLENAME column in the output instead of removing it.
        /// </summary>
        public T ExcelUseTableName()
        {
            _excelFile = true;
            _useTableName = true;
            return this as T;
        }

        protected FileResult Download()
        {
            // The workbook must be built before the checks below so that its bytes fill
            // _byteArray.
            if (_excelFile)
            {
                ProcessExcel();
            }

            if (_byteArray == null || _byteArray.Length == 0)
            {
                throw new ArgumentException("The byte array is required to generate the file.");
            }

            // A file name is required even for Excel output, because nothing here supplies one.
            if (string.IsNullOrWhiteSpace(_fileName))
            {
                throw new ArgumentException("The file name is required to the file.");
            }

            return new FileResult(_byteArray, _fileName, _convertToBase64, _addCookie);
        }

        private void ProcessExcel()
        {
            if (_dataTable != null || _dataSet != null)
            {
                using (var excelPackage = new ExcelPackage())
                {
                    // A DataTable takes precedence; the DataSet is used only when no table was
                    // set, with one worksheet per table, named Tab1, Tab2 and so on.
                    if (_dataTable != null)
                    {
                        ProcessTableNameColumn(_dataTable);
                        AddNewTab(excelPackage, _dataTable, "Tab1");
                    }
                    else
                    {
                        var index = 1;
                        foreach (DataTable dataTable in _dataSet.Tables)
                        {
                            ProcessTableNameColumn(dataTable);
                            AddNewTab(excelPackage, dataTable, "Tab" + index);
                            index++;
                        }
                    }

                    _byteArray = excelPackage.GetAsByteArray();
                }
            }
            else
            {
                throw new ArgumentException("The data source is required to generate the excel file.");
            }
        }

        private void AddNewTab(ExcelPackage excelPackage, DataTable dataTable, string wsName)
        {
            var ws = excelPackage.Workbook.Worksheets.Add(wsName);
            // An empty table yields an empty worksheet with no header row.
            if (dataTable.Rows.Count > 0)
            {
                ws.Cells["A1"].LoadFromDataTable(dataTable, true, TableStyles.Light13).AutoFitColumns();
            }
        }

        private void ProcessTableNameColumn(DataTable dataTable)
        {
            // Removes the column from the caller's own DataTable. Columns.Remove throws when the
            // column is absent, and the empty catch lets such tables pass unchanged.
            if (!_useTableName)
            {
                try
                {
                    dataTable.Columns.Remove("TABLENAME");
                }
                catch
                {
                }
            }
        }
    }
}
