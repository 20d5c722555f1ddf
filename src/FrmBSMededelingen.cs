/*
 * Shows a notice and, on closing, records the number held in a hidden box as the last seen notice
 * of the user named in another hidden box, both in the database and in the first row of
 * Program.dtGebruikers.
 */
using System;
using System.Windows.Forms;
using ScriptaUtil;

namespace BeterSysUtil
{
    public partial class FrmBSMededelingen : Form
    {
        public static string Gebruiker;
        public static int MySQLServer;
        public FrmBSMededelingen()
        {
            InitializeComponent();
        }
        private void FrmBSMededelingen_Load(object sender, EventArgs e)
        {
        }
        private void knSluiten_Click(object sender, EventArgs e)
        {
            // A non-numeric or empty number skips both updates, but the form still closes.
            if (int.TryParse(tbMededelingNummer.Text, out int intMededelingNummer))
            {
                ScriptaMySql.RunSQL("Update admin_betersys.BSccGebruikers Set LaasteMededeling = " + intMededelingNummer.ToString() + " Where BSccGebruikers.Gebruikersnaam = '" + tbGebruiker.Text.Replace("\\", "\\\\").Replace("'", "''") + "'", "", true);
                Program.dtGebruikers.Rows[0]["LaasteMededeling"] = intMededelingNummer;
            }
            Close();
        }
    }
}
