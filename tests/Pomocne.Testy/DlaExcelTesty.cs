/*
 * Tests DlaExcel on two workbooks copied beside the test assembly, one .xlsx and one .xls. Each
 * test sets the file and the expected columns through the Excel helper, then either builds the
 * mapping, reads through it, or reads with an explicit column list. The last test drives the real
 * open-file dialog from a timer, because WybierzPlik blocks until the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Pomocne.Testy
{
    public class DlaExcelTesty
    {
        /// <summary>
        /// Both files sit in a "dane" folder under the output directory, so the tests do not depend
        /// on the working directory.
        /// </summary>
        private static readonly string Xlsx = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dane", "towary.xlsx");
        private static readonly string Xls = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dane", "towary.xls");

        private static DlaExcel Excel(string plik)
        {
            DlaExcel excel = new DlaExcel();
            excel.PlikExcel = plik;
            excel.KolumnyWzorcowe = new List<string> { "NAZWA", "ILOSC", "CENA", "VAT" };
            return excel;
        }

        private static object[][] Wiersze(DataTable dt)
        {
            return dt.Rows.Cast<DataRow>().Select(r => r.ItemArray).ToArray();
        }

        [Fact]
        public void ZbudujTabeleMapingu_PrzypisujeKolumnyBezWzgleduNaWielkoscLiterISpacje()
        {
            DlaExcel excel = Excel(Xlsx);

            excel.ZbudujTabeleMapingu();

            // Each mapping row pairs a sheet header with its matched expected column. Case and
            // surrounding spaces are ignored ("nazwa" matches NAZWA), and a header with no match,
            // such as Uwagi, gets "". VAT is expected but absent from the sheet, so it has no row.
            Assert.Equal(new[] { new object[] { "nazwa", "NAZWA" }, new object[] { "Ilosc", "ILOSC" }, new object[] { "Uwagi", "" }, new object[] { "CENA", "CENA" } },
                Wiersze(excel.TabelaMapingu));
        }

        [Fact]
        public void CzytajExcel_CzytaPierwszyArkuszPrzezMapowanie()
        {
            DlaExcel excel = Excel(Xlsx);
            excel.ZbudujTabeleMapingu();
            // Row 1 is the Ilosc header. Marking it "(brak)" drops it from the read, which leaves
            // only NAZWA and CENA.
            excel.TabelaMapingu.Rows[1]["Destination"] = "(brak)";

            DataSet ds = excel.CzytajExcel();

            DataTable dt = Assert.Single(ds.Tables.Cast<DataTable>());
            // The sheet name carries the trailing "$" under which the workbook lists its sheets.
            Assert.Equal("Towary$", dt.TableName);
            Assert.Equal(new[] { "NAZWA", "CENA" }, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // CENA comes back as double, the type of its first non-empty value, so 2 is read as
            // 2.0.
            Assert.Equal(new[] { new object[] { "Jabłka", 3.5 }, new object[] { "Gruszki", 4.25 }, new object[] { "Śliwki", 2.0 } }, Wiersze(dt));
        }

        [Fact]
        public void CzytajExcel_ZListaKolumnCzytaPlikExcel97TakJakPodano()
        {
            // An explicit list bypasses the mapping. The columns are read as written, and the AS
            // alias renames CENA to C.
            DataTable dt = Excel(Xls).CzytajExcel("[Uwagi], [CENA] AS [C]").Tables[0];

            Assert.Equal(new[] { "Uwagi", "C" }, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // The empty Uwagi cell in the second data row comes back as DBNull.
            Assert.Equal(new[] { new object[] { "świeże", 3.5 }, new object[] { DBNull.Value, 4.25 }, new object[] { "x", 2.0 } }, Wiersze(dt));
        }

        [Fact]
        public void CzytajExcel_BezZadnejZmapowanejKolumnyZwracaPustaTabele()
        {
            DlaExcel excel = Excel(Xlsx);
            excel.ZbudujTabeleMapingu();
            // With every Destination cleared, no column is selected. The result is still one table
            // named after the sheet, but it has no columns and no rows.
            foreach (DataRow r in excel.TabelaMapingu.Rows) r["Destination"] = "";

            DataTable dt = Assert.Single(excel.CzytajExcel().Tables.Cast<DataTable>());
            Assert.Equal("Towary$", dt.TableName);
            Assert.Empty(dt.Columns);
            Assert.Empty(dt.Rows);
        }

        [Fact]
        public void GetList_KopiujeElementyWKolejnosci()
        {
            StringCollection lista = new StringCollection { "NAZWA", "ILOSC", "CENA" };

            Assert.Equal(new[] { "NAZWA", "ILOSC", "CENA" }, new DlaExcel().getList(lista));
        }

        /// <summary>Answers the open-file dialog as a user does: the path entered and Open pressed, or Cancel when plik is null.</summary>
        private static void WybierzPlik(DlaExcel excel, string plik)
        {
            // A WinForms Timer ticks through the message loop that the modal dialog runs, so Tick
            // fires while excel.WybierzPlik is still blocked inside ShowDialog.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // The open-file dialog is taken to be the only open form with an AcceptButton.
                    // Until it appears, each tick returns and waits for the next.
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.AcceptButton != null);
                    if (dialog == null) return;
                    // Stopping first makes the dialog get answered only once.
                    timer.Stop();
                    if (plik == null) { dialog.CancelButton.PerformClick(); return; }
                    Stack<Control> doPrzejrzenia = new Stack<Control>(new[] { dialog });
                    while (doPrzejrzenia.Count > 0)
                    {
                        Control c = doPrzejrzenia.Pop();
                        // The editable combo box is where the file name is typed, so the path goes
                        // into every one found.
                        if (c is ComboBox combo && combo.DropDownStyle == ComboBoxStyle.DropDown) combo.Text = plik;
                        foreach (Control dziecko in c.Controls) doPrzejrzenia.Push(dziecko);
                    }
                    dialog.AcceptButton.PerformClick();
                };
                timer.Start();
                excel.WybierzPlik();
            }
        }

        [Fact]
        public void WybierzPlik_BudujeMapowanieAPoAnulowaniuJeZachowuje()
        {
            // The empty path makes the result depend only on what the dialog returns.
            DlaExcel excel = Excel("");

            WybierzPlik(excel, Xlsx);
            DataTable mapowanie = excel.TabelaMapingu;
            WybierzPlik(excel, null);

            Assert.Equal(Path.GetFullPath(Xlsx), excel.PlikExcel);
            // Cancelling leaves both the chosen file and the same mapping table instance in place.
            Assert.Same(mapowanie, excel.TabelaMapingu);
            Assert.Equal(4, mapowanie.Rows.Count);
        }
    }
}
