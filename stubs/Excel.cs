// Stand-in for the ExcelDataReader 2.x API the game imports (`namespace Excel`), handing on to ExcelDataReader 3.6.0; AsDataSet is written here.
using System;
using System.Data;
using System.IO;

namespace Excel
{
    public interface IExcelDataReader : IDisposable
    {
        DataSet AsDataSet();
    }

    public static class ExcelReaderFactory
    {
        public static IExcelDataReader CreateOpenXmlReader(Stream fileStream)
        {
            // ExcelDataReader's configuration asks for code page 1252, which .NET only has with this provider.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            return new OpenXmlReader(ExcelDataReader.ExcelReaderFactory.CreateOpenXmlReader(fileStream));
        }
    }

    internal sealed class OpenXmlReader : IExcelDataReader
    {
        readonly ExcelDataReader.IExcelDataReader reader;

        internal OpenXmlReader(ExcelDataReader.IExcelDataReader reader) { this.reader = reader; }

        public void Dispose() => reader.Dispose();

        // One DataTable per sheet, columns "Column0".."ColumnN-1" (object), every row the reader gives, blank cells DBNull.
        public DataSet AsDataSet()
        {
            reader.Reset();
            var result = new DataSet();
            do
            {
                var table = new DataTable(reader.Name);
                for (int i = 0; i < reader.FieldCount; i++) table.Columns.Add("Column" + i, typeof(object));
                table.BeginLoadData();
                while (reader.Read())
                {
                    DataRow row = table.NewRow();
                    for (int i = 0; i < reader.FieldCount && i < table.Columns.Count; i++)
                        row[i] = reader.GetValue(i) ?? DBNull.Value;
                    table.Rows.Add(row);
                }
                table.EndLoadData();
                result.Tables.Add(table);
            } while (reader.NextResult());
            result.AcceptChanges();
            return result;
        }
    }
}
