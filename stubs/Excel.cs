// Stand-in for the `Excel` namespace of the old ExcelDataReader 2.x API, which no registry here
// serves. It holds only the members that ExcelMapping calls and hands the reading of the .xlsx
// workbook on to ExcelDataReader 3.6.0.
using System;
using System.Data;
using System.IO;

namespace Excel
{
    public interface IExcelDataReader
    {
        bool IsFirstRowAsColumnNames { get; set; }

        DataSet AsDataSet();

        void Close();
    }

    public static class ExcelReaderFactory
    {
        public static IExcelDataReader CreateOpenXmlReader(Stream fileStream)
        {
            return new OpenXmlReader(ExcelDataReader.ExcelReaderFactory.CreateOpenXmlReader(fileStream));
        }
    }

    internal class OpenXmlReader : IExcelDataReader
    {
        private readonly ExcelDataReader.IExcelDataReader reader;

        public OpenXmlReader(ExcelDataReader.IExcelDataReader reader)
        {
            this.reader = reader;
        }

        public bool IsFirstRowAsColumnNames { get; set; }

        /// <summary>
        /// One table per worksheet, named as the sheet, with the cells by column position. The
        /// rows stay added rows, so DataRow.Delete() removes them at once.
        /// </summary>
        public DataSet AsDataSet()
        {
            DataSet dataSet = new DataSet();
            do
            {
                DataTable table = dataSet.Tables.Add(reader.Name);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add(null, typeof(object));
                }

                bool headerRow = IsFirstRowAsColumnNames;
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = reader.GetValue(i) ?? DBNull.Value;
                    }

                    if (headerRow)
                    {
                        for (int i = 0; i < values.Length; i++)
                        {
                            table.Columns[i].ColumnName = Convert.ToString(values[i]);
                        }
                        headerRow = false;
                    }
                    else
                    {
                        table.Rows.Add(values);
                    }
                }
            }
            while (reader.NextResult());

            return dataSet;
        }

        public void Close()
        {
            reader.Close();
        }
    }
}
