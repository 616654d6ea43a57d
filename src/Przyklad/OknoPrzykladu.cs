using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using Pomocne;
using PomocneExcel;

namespace Przyklad
{
    /// <summary>
    /// Joins the two libraries as a calling program does: DlaExcel picks the workbook and builds the
    /// mapping, MapowanieKolumn lets the user correct it, and DlaExcel reads the sheet through it.
    /// The expected columns come from the command line: Przyklad.exe NAZWA ILOSC CENA
    /// </summary>
    public class OknoPrzykladu : Form
    {
        private readonly DlaExcel excel = new DlaExcel();
        private readonly MapowanieKolumn mapowanieKolumn = new MapowanieKolumn { Dock = DockStyle.Left };
        private readonly DataGridView dgvWynik = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true };

        public OknoPrzykladu(List<string> lKolumnyWzorcowe)
        {
            excel.KolumnyWzorcowe = lKolumnyWzorcowe;
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            panel.Controls.Add(Przycisk("Wybierz plik", delegate
            {
                excel.WybierzPlik();
                mapowanieKolumn.ZasilGrida(excel.TabelaMapingu, lKolumnyWzorcowe);
            }));
            panel.Controls.Add(Przycisk("Usuń mapowanie", delegate { mapowanieKolumn.UsunMapowanie(); }));
            panel.Controls.Add(Przycisk("Czytaj", delegate
            {
                excel.TabelaMapingu = mapowanieKolumn.DajTabeleMapowania();
                dgvWynik.DataSource = excel.CzytajExcel().Tables[0];
            }));
            Controls.Add(dgvWynik);
            Controls.Add(mapowanieKolumn);
            Controls.Add(panel);
            Text = "Import z pliku Excel";
            Size = new System.Drawing.Size(800, 400);
        }

        private static Button Przycisk(string sTekst, EventHandler klik)
        {
            Button przycisk = new Button { Text = sTekst, AutoSize = true };
            przycisk.Click += klik;
            return przycisk;
        }

        [STAThread]
        static void Main(string[] args)
        {
            StringCollection kolumny = new StringCollection();
            kolumny.AddRange(args);
            Application.Run(new OknoPrzykladu(new DlaExcel().getList(kolumny)));
        }
    }
}
