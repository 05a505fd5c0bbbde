// Stand-in for the CommonLang library (outside code): reads every sheet of an .xls workbook
// (ExcelDataReader) into rows of cell strings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CommonLang.Concurrent;
using ExcelDataReader;

namespace CommonLang.XCSV
{
    public class XCSVMeta
    {
        public string FileName;
        public List<XCSVSheet> Sheets = new List<XCSVSheet>();
    }

    public class XCSVSheet
    {
        public string Name;
        public List<string[]> Rows = new List<string[]>();
    }

    public class XLS2XCSV
    {
        private readonly FileInfo file;

        public XCSVMeta Meta { get; private set; }

        public XLS2XCSV(FileInfo file)
        {
            this.file = file;
        }

        public void Load(AtomicFloat progress)
        {
            XCSVMeta meta = new XCSVMeta();
            meta.FileName = file.Name;
            using (FileStream fs = file.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(fs))
            {
                do
                {
                    XCSVSheet sheet = new XCSVSheet();
                    sheet.Name = reader.Name;
                    while (reader.Read())
                    {
                        string[] row = new string[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                        {
                            row[i] = Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
                        }
                        sheet.Rows.Add(row);
                    }
                    meta.Sheets.Add(sheet);
                }
                while (reader.NextResult());
            }
            this.Meta = meta;
            progress.Value = progress.Value + 1;
        }
    }
}
