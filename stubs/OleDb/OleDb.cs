// Stand-in for the Excel OLE DB providers (Microsoft.ACE.OLEDB.12.0 and Microsoft.Jet.OLEDB.4.0),
// which exist only on Windows; Mono's System.Data.OleDb throws. Pomocne compiles it outside Windows.
// It holds only the members that DlaExcel calls and hands the file reading on to ExcelDataReader.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = Guid.NewGuid();
    }

    public class OleDbConnection : IDisposable
    {
        private readonly string connectionString;

        public OleDbConnection(string connectionString) { this.connectionString = connectionString; }

        /// <summary>The workbook read by Open: a table a sheet, in the workbook's order, columns F1, F2, ...</summary>
        internal DataSet Workbook { get; private set; }

        public void Open()
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string pair in connectionString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                pairs[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
            }
            string provider = pairs["Provider"];
            Workbook = new DataSet();
            using (FileStream stream = File.OpenRead(pairs["Data Source"]))
            using (IExcelDataReader reader =
                provider == "Microsoft.Jet.OLEDB.4.0" ? ExcelReaderFactory.CreateBinaryReader(stream) :
                provider == "Microsoft.ACE.OLEDB.12.0" ? ExcelReaderFactory.CreateReader(stream) :
                throw new InvalidOperationException("The '" + provider + "' provider is not registered on the local machine."))
            {
                do
                {
                    DataTable sheet = Workbook.Tables.Add(reader.Name);
                    for (int i = 0; i < reader.FieldCount; i++) sheet.Columns.Add("F" + (i + 1), typeof(object));
                    while (reader.Read())
                    {
                        DataRow row = sheet.NewRow();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            object value = reader.GetValue(i);
                            row[i] = value == null || "".Equals(value) ? DBNull.Value : value;
                        }
                        sheet.Rows.Add(row);
                    }
                } while (reader.NextResult());
            }
        }

        public void Close() { Workbook = null; }

        public void Dispose() { Close(); }

        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            DataTable tables = new DataTable("Tables");
            tables.Columns.Add("TABLE_NAME");
            // Like the providers, by name and not in the workbook's tab order.
            foreach (DataTable sheet in Workbook.Tables.Cast<DataTable>().OrderBy(t => t.TableName, StringComparer.OrdinalIgnoreCase)) tables.Rows.Add(sheet.TableName + "$");
            return tables;
        }
    }

    public class OleDbCommand : IDisposable
    {
        public OleDbConnection Connection { get; set; }
        public string CommandText { get; set; }

        public void Dispose() { }
    }

    public class OleDbDataAdapter
    {
        private static readonly Regex Select = new Regex(@"^\s*SELECT\s+(?<list>.+?)\s+FROM\s+\[(?<sheet>.+)\$\]\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Item = new Regex(@"^(\[(?<name>[^\]]+)\]|(?<name>[^\s\[\]]+))(\s+AS\s+(\[(?<alias>[^\]]+)\]|(?<alias>\S+)))?$", RegexOptions.IgnoreCase);
        private readonly OleDbCommand command;

        public OleDbDataAdapter(OleDbCommand selectCommand) { command = selectCommand; }

        /// <summary>
        /// Reads the first row of the sheet as its header and every later row as data. A name matches a
        /// header ignoring case and surrounding spaces. A column takes the type of its first non-empty
        /// value; a cell of another type is read as DBNull.
        /// </summary>
        public int Fill(DataTable dataTable)
        {
            Match select = Select.Match(command.CommandText);
            DataTable sheet = select.Success ? command.Connection.Workbook.Tables[select.Groups["sheet"].Value] : null;
            if (sheet == null) throw new InvalidOperationException("Cannot read '" + command.CommandText + "'.");
            string[] headers = new string[sheet.Columns.Count];
            for (int i = 0; i < headers.Length; i++)
            {
                string header = sheet.Rows[0][i].ToString();
                headers[i] = header.Length == 0 ? sheet.Columns[i].ColumnName : header;
            }

            // Each item: the sheet column it reads and the name it gets.
            List<int> sources = new List<int>();
            List<string> names = new List<string>();
            string list = select.Groups["list"].Value.Trim();
            if (list == "*")
            {
                for (int i = 0; i < headers.Length; i++) { sources.Add(i); names.Add(headers[i]); }
            }
            else
            {
                foreach (string text in Regex.Split(list, @",(?![^\[]*\])"))
                {
                    Match item = Item.Match(text.Trim());
                    string name = item.Groups["name"].Value.Trim();
                    int source = Array.FindIndex(headers, h => string.Equals(h.Trim(), name, StringComparison.OrdinalIgnoreCase));
                    if (!item.Success || source < 0) throw new InvalidOperationException("No column '" + text.Trim() + "' in the sheet.");
                    sources.Add(source);
                    names.Add(item.Groups["alias"].Success ? item.Groups["alias"].Value : headers[source]);
                }
            }
            for (int c = 0; c < sources.Count; c++)
            {
                Type type = typeof(string);
                for (int r = 1; r < sheet.Rows.Count; r++)
                    if (sheet.Rows[r][sources[c]] != DBNull.Value) { type = sheet.Rows[r][sources[c]].GetType(); break; }
                dataTable.Columns.Add(names[c], type);
            }

            for (int r = 1; r < sheet.Rows.Count; r++)
            {
                DataRow row = dataTable.NewRow();
                for (int c = 0; c < sources.Count; c++)
                {
                    object value = sheet.Rows[r][sources[c]];
                    if (value.GetType() == dataTable.Columns[c].DataType) row[c] = value;
                }
                dataTable.Rows.Add(row);
            }
            return sheet.Rows.Count - 1;
        }
    }
}
