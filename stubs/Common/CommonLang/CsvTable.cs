// Stand-in for the CommonLang library (outside code): a CSV table (quoted fields, "" escapes,
// commas and line breaks inside quotes).
using System.Collections.Generic;
using System.Text;

namespace CommonLang.IO
{
    public class CsvTable
    {
        private readonly List<string[]> rows = new List<string[]>();

        public int MaxRow { get { return rows.Count; } }

        public string[] GetRow(int r)
        {
            return rows[r];
        }

        public string this[int r, int c]
        {
            get { return c < rows[r].Length ? rows[r][c] : null; }
        }

        public void LoadFromText(string text)
        {
            rows.Clear();
            List<string> row = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool quoted = false;
            bool any = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') cell.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"') { quoted = true; any = true; }
                else if (c == ',') { row.Add(cell.ToString()); cell.Clear(); any = true; }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    EndRow(row, cell, ref any);
                }
                else { cell.Append(c); any = true; }
            }
            EndRow(row, cell, ref any);
        }

        private void EndRow(List<string> row, StringBuilder cell, ref bool any)
        {
            if (any)
            {
                row.Add(cell.ToString());
                rows.Add(row.ToArray());
            }
            row.Clear();
            cell.Clear();
            any = false;
        }
    }
}
