/*
 * Shows a mapping table in a grid with a read-only Source column and a drop-down Destination
 * column whose choices come from lPozostaleKolumny, the template names not yet used plus "(brak)".
 * ZasilGrida must run first: it binds the table, builds that list and adds the drop-down column.
 * The edit handlers then keep the list in step, with CellBeginEdit offering the cell's current
 * value again and CellEndEdit taking out the chosen name and returning the previous one.
 * UsunMapowanie blanks every Destination and restores the full list of choices.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using Telerik.WinControls.UI;

namespace PomocneExcel
{
    public partial class MapowanieKolumn : UserControl
    {
        private DataTable dtTabelaMapowania;
        /// <summary>
        /// Value the Destination cell held when editing began; set in CellBeginEdit and read in
        /// CellEndEdit.
        /// </summary>
        private string curcell="";
        /// <summary>
        /// One list instance for the control's lifetime: it is cleared and refilled rather than
        /// replaced, so the drop-down column's DataSource keeps referring to it.
        /// </summary>
        private List<string> lPozostaleKolumny = new List<string>();
        private List<string> lKolumnyWzorcowe = new List<string>();
        public MapowanieKolumn()
        {
            InitializeComponent();
        }

        public void ZasilGrida(DataTable dtTabela, List<string> lKolumnyWzorcowe)
        {

            // A null list makes the Count() call below throw.
            this.lKolumnyWzorcowe = lKolumnyWzorcowe;
            this.dtTabelaMapowania = dtTabela;
            this.radGridViewKolumny.DataSource = dtTabelaMapowania;
            lPozostaleKolumny.Clear();
            if ( !lPozostaleKolumny.Contains("(brak)") ) {
                lPozostaleKolumny.Add("(brak)");
            }
            for (int i = 0; i < lKolumnyWzorcowe.Count(); i++)
            {
                lPozostaleKolumny.Add(lKolumnyWzorcowe[i]);
            }
            if ( dtTabela != null ) {
                for (int i = 0; i < dtTabela.Rows.Count; i++)
                {
                    string sKolumna = dtTabela.Rows[i]["Destination"].ToString();
                    // Names already used as a Destination are taken out of the choices. Example:
                    // templates A, B, C with table Destinations A and "" leave "(brak)", B, C.
                    if (lPozostaleKolumny.Contains(sKolumna))
                    {
                        lPozostaleKolumny.Remove(sKolumna);
                    }
                }
            }
            // The designer defines only the Source column, so the drop-down column is added on the
            // first call and not on later ones.
            if (radGridViewKolumny.Columns.Count == 1)
            {
               
                GridViewComboBoxColumn gvCol2 = new GridViewComboBoxColumn();
                gvCol2.FieldName = "Destination";
                gvCol2.Name = "Destination";
                gvCol2.HeaderText = "Docelowa";
                gvCol2.DataSource = lPozostaleKolumny;
                gvCol2.Width = 160;
                gvCol2.IsVisible = true;
                radGridViewKolumny.Columns.Add(gvCol2);
            }

        }

        public DataTable DajTabeleMapowania()
        {
            return (DataTable)radGridViewKolumny.DataSource;
        }

        public void UsunMapowanie()
        {
            // Throws if ZasilGrida has not yet set dtTabelaMapowania.
            for (int i = 0; i < dtTabelaMapowania.Rows.Count; i++)
            {
                dtTabelaMapowania.Rows[i]["Destination"] = "";
            }
            lPozostaleKolumny.Clear();
            if ( !lPozostaleKolumny.Contains("(brak)") ) {
                lPozostaleKolumny.Add("(brak)");
            }
            for (int i = 0; i < lKolumnyWzorcowe.Count(); i++)
            {
                lPozostaleKolumny.Add(lKolumnyWzorcowe[i]);
            }
        }

        private void radGridViewKolumny_CellClick(object sender, GridViewCellEventArgs e)
        {
        }

        private void radGridViewKolumny_CellEndEdit(object sender, GridViewCellEventArgs e)
        {
            
            string sRadioWybrany;
            string sbr = "(brak)";         
            // Read before the column check, so this runs for any edited cell.
            sRadioWybrany = this.radGridViewKolumny.CurrentCell.Value.ToString();
            if ( e.Column.Name=="Destination") { 
                lPozostaleKolumny.Remove(sRadioWybrany);
                bool exists = lPozostaleKolumny.Contains(sbr);
                if ( !exists ) {
                    lPozostaleKolumny.Insert(0, sbr); }
                // The previous value goes back to the choices unless it is unchanged, "(brak)" or
                // "n".
                if (sRadioWybrany != curcell && curcell != "n" && curcell != sbr) {
                    lPozostaleKolumny.Add(curcell);
                }
            }
            for (int i = 0; i < lPozostaleKolumny.Count(); i++)
            {
                // The match is by substring, so entries that merely contain curcell also trigger a
                // removal of curcell.
                if (lPozostaleKolumny[i].Contains(curcell))
                {
                    lPozostaleKolumny.Remove(curcell);

                }
            }
        }



        private void radGridViewKolumny_CellBeginEdit(object sender, GridViewCellCancelEventArgs e)
        {
            string sbr = "(brak)";
            bool exists = lPozostaleKolumny.Contains(sbr);
            if (!exists)
            {
                lPozostaleKolumny.Insert(0, sbr);
            }
            curcell = this.radGridViewKolumny.CurrentCell.Value.ToString();
            // Puts the current value among the choices so the cell can keep it.
            lPozostaleKolumny.Add(curcell);
        }

    }
}
