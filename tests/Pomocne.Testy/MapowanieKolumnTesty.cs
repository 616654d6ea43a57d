/*
 * Exercises MapowanieKolumn as a user would. Pokaz puts the control on a shown form, feeds it a
 * two-row mapping and finds the inner DataGridView. Edytuj then opens a Destination cell, records
 * the combo items offered and commits a choice. The tests check what is shown, what is offered and
 * what is written back to the table. Parallel runs are turned off because all tests share one UI
 * thread and its open forms.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PomocneExcel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pomocne.Testy
{
    public class MapowanieKolumnTesty
    {
        private static readonly List<string> KolumnyWzorcowe = new List<string> { "NAZWA", "ILOSC", "CENA", "VAT" };

        private static DataTable TabelaMapowania()
        {
            DataTable dt = new DataTable("TabelaMapowania");
            dt.Columns.Add("Source");
            dt.Columns.Add("Destination");
            dt.Rows.Add("nazwa", "NAZWA");
            // Uwagi starts unmapped, so NAZWA is the only column already taken.
            dt.Rows.Add("Uwagi", "");
            return dt;
        }

        /// <summary>Shows the control on a form and returns the grid that the user works in.</summary>
        internal static DataGridView Pokaz(Form form, MapowanieKolumn mapowanie, DataTable dt)
        {
            form.Controls.Add(mapowanie);
            // Showing the form creates the control handles. Without them, binding and editing do
            // not run.
            form.Show();
            mapowanie.ZasilGrida(dt, KolumnyWzorcowe);
            // Lets pending messages run so the bound rows are in the grid before it is inspected.
            Application.DoEvents();
            // The grid sits one level down, inside the control hosted by MapowanieKolumn.
            return mapowanie.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<DataGridView>()).Single();
        }

        /// <summary>Edits a Destination cell as a user does; returns the items that the combo offered.</summary>
        internal static List<string> Edytuj(DataGridView grid, int wiersz, string wybor)
        {
            grid.CurrentCell = grid[1, wiersz];
            // Starting the edit raises CellBeginEdit, which fills the combo items before they are
            // read.
            grid.BeginEdit(true);
            ComboBox combo = (ComboBox)grid.EditingControl;
            List<string> oferowane = combo.Items.Cast<string>().ToList();
            combo.SelectedItem = wybor;
            // Ending the edit writes the choice into the bound row before the change is reported
            // to MapowanieKolumn.
            grid.EndEdit();
            return oferowane;
        }

        [Fact]
        public void ZasilGrida_PokazujeWierszeIOferujeNieprzypisaneKolumny()
        {
            using (Form form = new Form())
            {
                DataGridView grid = Pokaz(form, new MapowanieKolumn(), TabelaMapowania());

                Assert.Equal(new[] { "nazwa", "NAZWA", "Uwagi", "" },
                    grid.Rows.Cast<DataGridViewRow>().SelectMany(r => new[] { r.Cells[0].Value, r.Cells[1].Value }));
                // The offer is "(brak)", then the expected columns not yet assigned, then the
                // cell's own current value NAZWA.
                Assert.Equal(new[] { "(brak)", "ILOSC", "CENA", "VAT", "NAZWA" }, Edytuj(grid, 0, "NAZWA"));
            }
        }

        [Fact]
        public void ZmianaKolumnyDocelowej_TrafiaDoTabeliIZwalniaPoprzednia()
        {
            using (Form form = new Form())
            {
                MapowanieKolumn mapowanie = new MapowanieKolumn();
                DataTable dt = TabelaMapowania();
                DataGridView grid = Pokaz(form, mapowanie, dt);

                Edytuj(grid, 0, "CENA");

                Assert.Same(dt, mapowanie.DajTabeleMapowania());
                Assert.Equal("CENA", dt.Rows[0]["Destination"]);
                List<string> oferowane = Edytuj(grid, 1, "");
                // Moving row 0 from NAZWA to CENA frees NAZWA for other rows and makes CENA taken.
                Assert.DoesNotContain("CENA", oferowane);
                Assert.Contains("NAZWA", oferowane);
            }
        }

        [Fact]
        public void UsunMapowanie_CzysciWierszeIOferujeWszystkieKolumny()
        {
            using (Form form = new Form())
            {
                MapowanieKolumn mapowanie = new MapowanieKolumn();
                DataTable dt = TabelaMapowania();
                DataGridView grid = Pokaz(form, mapowanie, dt);

                mapowanie.UsunMapowanie();

                Assert.All(dt.Rows.Cast<DataRow>(), r => Assert.Equal("", r["Destination"]));
                // After clearing, every expected column is free again. The trailing "" is the
                // cell's own current value.
                Assert.Equal(new[] { "(brak)", "NAZWA", "ILOSC", "CENA", "VAT", "" }, Edytuj(grid, 0, ""));
            }
        }
    }
}
