using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.IO;
using System.Data.OleDb;
using ExcelDataReader;

using Telerik.WinControls.UI;
//Ponieważ tabela za każdym razem jest tworzona od nowa, to trzeba ja statycznie zadeklarować, żeby przy ponownym
//otwarciu okna mapingu zachowywała wartości
namespace Pomocne
{
    /// <summary>
    /// All state is static, so every DlaExcel instance works on the same file, expected-column list
    /// and mapping table. A new instance sees whatever an earlier one set.
    /// </summary>
    public class DlaExcel
    {
        //Teraz będzie tylko jeden plik - więc wszystkie wywolania odwołują się do jednego pliku!

        private static string sFileName;
        private static List<string> aKolumnyWzorcowe;
        /// <summary>
        /// Stays null until ZbudujTabeleMapingu runs or TabelaMapingu is assigned. CzytajExcel
        /// called without a column list needs it filled.
        /// </summary>
        private static DataTable dtTabelaMapingu = null;
 
        public string PlikExcel
        {
            get { return sFileName; }
            set { sFileName = value; }
        }


        public List<string> KolumnyWzorcowe
        {
            // Must be set before ZbudujTabeleMapingu, which calls Contains on this list.
            set { aKolumnyWzorcowe = value; }
        }
        public DataTable TabelaMapingu
        {
            get { return dtTabelaMapingu; }
            set { dtTabelaMapingu = value; }
        }

     

        public void WybierzPlik()
        {
            OpenFileDialog ofdSelect = new OpenFileDialog();
            ofdSelect.Filter = "Plik excel (*.xlsx)|*.xlsx|Plik excel 97 (*.xls)|*.xls|Wszystkie pliki (*.*)|*.*";
            if (ofdSelect.ShowDialog() == DialogResult.OK)
            {
                // Choosing a file rebuilds the mapping at once. Cancelling keeps the previous file
                // and mapping.
                sFileName = Path.GetFullPath(ofdSelect.FileName);
                ZbudujTabeleMapingu();
            }
        }

        //HELPER zbudowanie tabeli mapingu z kolumn wybranego pliku Excel

        public void ZbudujTabeleMapingu()
        {
            // The table is replaced, not cleared, so edits on the old one are dropped. Anyone
            // still holding the old reference keeps its stale rows.
            dtTabelaMapingu = null;  
            dtTabelaMapingu = new DataTable("TabelaMapowania");
            DataColumn dtColumn;
            DataRow dtRow;
            dtColumn = new DataColumn();
            dtColumn.DataType = System.Type.GetType("System.String");
            dtColumn.ColumnName = "Source";
            dtTabelaMapingu.Columns.Add(dtColumn);

            dtColumn = new DataColumn();
            dtColumn.DataType = System.Type.GetType("System.String");
            dtColumn.ColumnName = "Destination"; ;
            dtTabelaMapingu.Columns.Add(dtColumn);
 
            DataSet ds = CzytajKolumnyExcel();
  
            DataTable dtPlikExcel = ds.Tables[0];
            foreach (DataColumn dtc in dtPlikExcel.Columns)
            {
                string sKolumna = dtc.ColumnName.Trim();
                dtRow = dtTabelaMapingu.NewRow();
                dtRow["Source"] = sKolumna;
                // Matching ignores case and surrounding spaces, so sheet column "nazwa " pairs
                // with expected "NAZWA". Destination then gets the expected spelling. Unmatched
                // columns get "", which BudujMapingSQL skips.
                if (aKolumnyWzorcowe.Contains(sKolumna, new LinqPorownywacz<string>(z => z.ToUpper().Trim())))
                {
                    // If two expected columns differ only in case or spaces, SingleOrDefault
                    // matches both and throws InvalidOperationException.
                    dtRow["Destination"] = aKolumnyWzorcowe.SingleOrDefault(z=>z.ToUpper().Trim()==sKolumna.ToUpper().Trim());
                }
                else
                {
                    dtRow["Destination"] = "";
                }
                dtTabelaMapingu.Rows.Add(dtRow);
            }
        }

        public DataSet CzytajExcel(string sKolumny = "")
        {
            // An empty list means the mapping table decides the columns; with no mapped column the
            // table comes back empty. A non-empty one goes into the SELECT unchanged.
            if ( sKolumny.Length == 0 ){

                sKolumny=BudujMapingSQL();
                
            }
            DataSet dataSetExcel = new DataSet();

            string cs = this.GetConnectionString();
            using (OleDbConnection conn = new OleDbConnection(cs))
            {
                conn.Open();
                using (OleDbCommand cmd = new OleDbCommand())
                {
                    cmd.Connection = conn;

                    // Konstruujemy Schemat
                    DataTable dtSchema;
                    dtSchema = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

                    // Czytamy ilość arkuszy i pierwszy arkusz w pliku excel
                    DataTable dtExcelData = new DataTable();
                    string[] asSheetName = GetSheetNames(cs);
                    // Only the first sheet in the workbook's tab order is read. A workbook with no
                    // sheet makes this index throw.
                    cmd.CommandText = "SELECT " + sKolumny + "  FROM [" + asSheetName[0] + "]";
                    dtExcelData.TableName = asSheetName[0];
                  
                    OleDbDataAdapter da = new OleDbDataAdapter(cmd);

                    if (sKolumny.Length > 0) da.Fill(dtExcelData);
                    dataSetExcel.Tables.Add(dtExcelData);
                }
                return dataSetExcel;
            }
        }


        private string[] GetSheetNames(string cs)
        {
            string[] sSheetNames;

            // With no file path the connection string is empty and null is returned, which callers
            // then index.
            if (cs.Length > 0 )
            {
                using (OleDbConnection conn = new OleDbConnection(cs))
                {
                    conn.Open();
                    DataTable dtOleDbSchemaTable = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                    sSheetNames = new string[dtOleDbSchemaTable.Rows.Count];
                    int i = 0;
                    foreach (DataRow dataRow in dtOleDbSchemaTable.Rows)
                    {
                        sSheetNames[i] = dataRow["TABLE_NAME"].ToString().Trim();
                        i += 1;
                    }
                }
                // The provider lists sheets and named ranges by name; the workbook's tab order puts
                // its first sheet first and leaves the ranges out.
                List<string> lArkusze = new List<string>();
                using (FileStream fs = new FileStream(sFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(fs))
                {
                    do { lArkusze.Add(reader.Name + "$"); } while (reader.NextResult());
                }
                sSheetNames = sSheetNames.Where(s => lArkusze.Contains(s.Trim('\''))).OrderBy(s => lArkusze.IndexOf(s.Trim('\''))).ToArray();
                return sSheetNames;
            }     
           return null;
        }

        /// <summary>
        /// Builds "Key=Value;" pairs. Any path containing ".xlsx" (in any case) uses the ACE
        /// provider; every other path, .xls included, uses Jet. PlikExcel must be set first,
        /// because Length is read on it.
        /// </summary>
        private string GetConnectionString()
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            StringBuilder strConn = new StringBuilder();

            // Check whether a file path is set.
            if ( sFileName.Length >0) {

                // Fill Dictionary
                if (sFileName.ToLowerInvariant().Contains(".xlsx"))
                {
                    d["Provider"] = "Microsoft.ACE.OLEDB.12.0;";
                    d["Extended Properties"] = "Excel 12.0 XML";
                    d["Data Source"] = sFileName;
                }
                else
                {
                    d["Provider"] = "Microsoft.Jet.OLEDB.4.0";
                    d["Extended Properties"] = "Excel 8.0";
                    d["Data Source"] = sFileName;
                }

                // Create ConnectionString
                foreach (KeyValuePair<string, string> pair in d)
                {
                    strConn.Append(pair.Key);
                    strConn.Append('=');
                    strConn.Append(pair.Value);
                    strConn.Append(';');
                }
            }
            // Return connection string.
            return strConn.ToString();
        }

        /// <summary>
        /// Copies the strings in the same order into a new list that does not track the collection.
        /// </summary>
        public List<string> getList(StringCollection lista)
        {
            List<string> lRetList = new List<string>();
            for (int i = 0; i < lista.Count; i++)
            { lRetList.Add(lista[i]); }
            return lRetList;
        }
  
        /// <summary>
        /// Emits "[Source] AS [Destination], " for each row whose Destination is neither "" nor
        /// "(brak)", then cuts the final ", ". Rows A→X, B→"", C→Y give "[A] AS [X], [C] AS [Y]".
        /// With no mapped row it returns "".
        /// </summary>
        private string BudujMapingSQL()
        {
            StringBuilder sbMapingSQL = new StringBuilder();

            for (int i = 0; i < dtTabelaMapingu.Rows.Count; i++)
            {
                if ((dtTabelaMapingu.Rows[i]["Destination"].ToString() != "")  && (dtTabelaMapingu.Rows[i]["Destination"].ToString() != "(brak)")) {
                    sbMapingSQL.Append(string.Format("[{0}] AS [{1}], ",dtTabelaMapingu.Rows[i]["Source"],dtTabelaMapingu.Rows[i]["Destination"]));
                }  
            }
            //Usunięcie ostatniego znaku i przecinka z Mapingu żeby Excel zaczytał
            if (sbMapingSQL.Length > 0) sbMapingSQL.Remove(sbMapingSQL.Length - 2, 2);

            return sbMapingSQL.ToString();
        }
        
        //Czytanie wszystkich kolumn pierwszego arkusza przez oleDB
        
        private DataSet CzytajKolumnyExcel()
        {
            DataSet dataSetExcel = new DataSet();

            string cs = this.GetConnectionString();
            string[] asSheetName=GetSheetNames(cs);

            using (OleDbConnection conn = new OleDbConnection(cs))
            {
                conn.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = conn;

                // Konstruujemy schemat
                DataTable dtSchema;
                dtSchema = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

                // Czytamy ilość arkuszy i pierwszy arkusz w pliku excel
                DataTable dtExcelData = new DataTable();

                // The whole sheet is read so that its header cells become the DataTable column
                // names.
                cmd.CommandText = "SELECT * FROM [" + asSheetName[0] + "]";
                dtExcelData.TableName = asSheetName[0];
  
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                da.Fill(dtExcelData);
                dataSetExcel.Tables.Add(dtExcelData);
                cmd = null;
                conn.Close();
                return dataSetExcel;
            }
           
        }

    }


    /// <summary>
    /// Equality comparer built from a projection: two items are equal when their projected values
    /// are Equals.
    /// </summary>
    internal class LinqPorownywacz<T> : IEqualityComparer<T>
    {
        private Func<T, object> f;

        public LinqPorownywacz(Func<T, object> porównanie)
        {
            f = porównanie;
        }
        public bool Equals(T x, T y)
        {
            return f(x).Equals(f(y));
        }
        public int GetHashCode(T obj)
        {
            // A constant hash puts every item in one bucket, so Equals alone decides. This stays
            // consistent with Equals for any projection.
            return 0;
        }
    }

}
