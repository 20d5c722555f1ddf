/*
 * Serves as the base for forms tied to one patient. Load fetches the patient row when only a
 * number is known. Shown settles the number, from pubKeyValueInt or row 0 of pubdtPatient, closes
 * the form if none is found, and fills the number box and the patient summary box. The summary box
 * grows on a left click and shrinks back on mouse leave, and a right click offers a refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ScriptaUtil;
using Program = ScriptaUtil.Program;
using BeterSysDataLayer.Patient;


// Formulier waar het patient nummer gevuld is.



namespace BeterSysUtil
{
    public partial class FrmBSPatientStandaard : FrmBSmdiBasis
    {
        public bool pubPatientContainerFormulier; // Container formulieren niet op beschikbaarheid controleren.
        public bool pubPatientNummerLeeg = false; // wanneer patientnummer niet aan het begin definitief staat, wel dt aangeleverd, ivm spinner
        public bool pubPatientDossierContainer = false; // wanneer patientdossiercontainer het dossier regelt
        public DataTable pubdtPatient = new System.Data.DataTable(); //ophalen patientgegevens bij call alleen indien niet op 
        public FrmBSPatientStandaard()
        {
            InitializeComponent();
        }

        // Deze moet overschreven worden in de afgeleide functies
        public virtual void Ververs()
        {
            ScriptaMessageBoxNew.Show("Ververs methode in afgeleide formulier moet nog overschreven worden, waarschuw Voorbeeldbedrijf", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "","n/a");
        }

        // Aanvulling patient door PatientNummer
        private async void FrmBSPatientStandaard_Shown(object sender, EventArgs e)
        {
            Patient pt1 = new Patient();    

            if (!DesignMode)
            {
                if ((pubPatientNummer == -1)  && (pubKeyValueInt > -1)){
                    pubPatientNummer = pubKeyValueInt;
                }
            try
            {
                if (pubPatientNummer == -1 || pubPatientNummer == 0)
                {


                    // Without a number and without rows no patient can be shown, unless
                    // pubPatientNummerLeeg says the number comes later; a number of 0 with that
                    // flag set passes on and fills nothing below.
                    if ((pubdtPatient.Rows.Count == 0) && !DesignMode && !pubPatientNummerLeeg)
                    {
                        ScriptaMessageBoxNew.Show("Patientnummer is niet gezet in FrmBSPatientStandaard, waarschuw Voorbeeldbedrijf", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "","n/a");
                        Close();
                        return;
                    }


                }

                if (pubPatientNummer == -1)
                {
                    // If the table is empty here, Rows[0] throws and the empty catch ends the
                    // handler before ScriptaVelden runs. Otherwise the number comes from the table
                    // and the case is reported: as a message when Program.ScriptaMedewerker is
                    // set, else by mail.
                    pubPatientNummer = Convert.ToInt32(pubdtPatient.Rows[0]["PatientNummer"]);
                    if (Program.ScriptaMedewerker || DesignMode)
                    {
                        ScriptaMessageBoxNew.Show("pubPatientNummer is niet gezet, pubdtPatient wel", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "","n/a");
                    }
                    else
                    {
                            // The body carries the number, form name, location, user, machine and
                            // stack trace.
                            string strBody = "pubPatientNummer is niet gezet, pubdtPatient wel. PatientNummer: " + pubPatientNummer.ToString()
                                            + "\r\nFormuliernaam (nuttig indien != FrmBSPatientStandaard):" + Name
                                            + "\r\nVestiging: " + Program.VestigingString+ "\r\n"
                                            + Name + "\r\n" + Program.Gebruiker + ",  " + Environment.MachineName + "\r\n\r\n" + Environment.StackTrace;

                            EMail.MailToScriptaSync("FrmBSPatientStandaard, pubPatientNummer is niet gezet",strBody);
                        }
                }
                else
                {
                        int intpt = pubdtPatient.Rows.Count;
                }

                // A dossier container fills these boxes itself, so only a positive number without
                // that flag triggers the lookups here.
                if ((pubPatientNummer > 0) && !pubPatientDossierContainer)
                {
                        var dtPatient = await Patient.PatientDossier(pubPatientNummer);
                        RtbPatient.Text = await BeterSysDataLayer.Patient.clPatientUtil.MaakRtbPatient(pubPatientNummer);
                        RtbPatient.BackColor = await BeterSysDataLayer.Patient.clPatientUtil.PatientRTBBackColor(pubPatientNummer);
                        tbPatientNummer.Text = pubPatientNummer.ToString(); // deze vullen

                        if ((tbPatientNummer.Text == "0") && Program.ScriptaMedewerker)
                        {
                            ScriptaMessageBoxNew.Show("Patientnummer 0", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                        }

                }

                // ScriptaVelden netter maken voorna vullen
                Formulieren.ScriptaVelden(this, ScriptaUtil.Program.ScriptaColor);
            } catch {
                }
            }
        }




        private void FrmBSPatientStandaard_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Relies on tbPatientNummer having been filled in Shown and on an open FrmBSContainer
        /// holding tabControl1; MaakPatientTab yields the key of this patient's tab, which is
        /// removed before the first tab is selected.
        /// </summary>
        private async void knEscape_Click(object sender, EventArgs e)
        {
            // Patientnummer overnemen
            int intPatientNummer = Convert.ToInt32(tbPatientNummer.Text);
            TabControl tc1 = (TabControl)Application.OpenForms["FrmBSContainer"].Controls["tabControl1"];
            tc1.TabPages.Remove(tc1.TabPages[await Formulieren.MaakPatientTab(intPatientNummer)]); // verwijderen tabblad
            tc1.SelectedTab = tc1.TabPages[0];  // container selecteren
        }

        private void RtbPatient_MouseEnter(object sender, EventArgs e)
        {
            // Enter fires before a click enlarges the box, so the normal height is stored; e.g. 72
            // is stored, a click sets 200, leaving restores 72.
            RtbPatient.Tag = RtbPatient.Height;  // Hoogte komt in Tag
        }

        private void RtbPatient_MouseLeave(object sender, EventArgs e)
        {
            // 56 is used only when the Tag cannot be converted to a number.
            int intHoogte = 56;
            try
            {
                intHoogte = Convert.ToInt32(RtbPatient.Tag);
            }
            catch { }
            RtbPatient.Height = intHoogte;
        }

        private void RtbPatient_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click opens a one-item menu 25 pixels up and left of the cursor whose
            // Ververs entry calls Opties1; any other button enlarges the box to 200 and brings it
            // in front of the controls it overlaps.
            if (e.Button.Equals(MouseButtons.Right))
            {
                ContextMenuStrip contexMenu = new ContextMenuStrip();
                ToolStripMenuItem toolStripItem = new ToolStripMenuItem("Ververs", null, new EventHandler(Opties1));
                toolStripItem.ToolTipText = "Ververs patientgegevens";
                contexMenu.Items.Add(toolStripItem);
                contexMenu.Show(Cursor.Position.X - 25, Cursor.Position.Y - 25);
            }
            else
            {
                {
                    RtbPatient.Height = 200;
                    RtbPatient.BringToFront();
                }
            }
        }

        /// <summary>
        /// Re-queries the summary text and back colour for the current pubPatientNummer, as Shown
        /// does.
        /// </summary>
        private async void Opties1(object sender, EventArgs e)
        {
            var dtPatient = await Patient.PatientDossier(pubPatientNummer);
            RtbPatient.Text = await BeterSysDataLayer.Patient.clPatientUtil.MaakRtbPatient(pubPatientNummer);
            RtbPatient.BackColor = await BeterSysDataLayer.Patient.clPatientUtil.PatientRTBBackColor(pubPatientNummer);
        }

        private void tbPatientNummer_Click(object sender, EventArgs e)
        {
        // Teruggetransformeerd naar patient bij probleem BeterSys evenementenlogboekbestand verdwijnt
            try
            {
                // The parent's Tag should read msPatient in any case; another value is shown and
                // reset, and a missing parent or Tag ends in the catch as a message.
                string strMSPatient = Parent.Tag.ToString();
                if (strMSPatient.ToLower() != "mspatient")
                {
                    ScriptaMessageBoxNew.Show("De tag was: " + strMSPatient, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                    Parent.Tag = "msPatient";
                }
            }
            catch(Exception ex)
            {
                ScriptaMessageBoxNew.Show("Foutmelding: " + ex.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");

            }

        }

        private async void FrmBSPatientStandaard_Load(object sender, EventArgs e)
        {
            // PatientDossier al geladen in container
            if ((pubdtPatient.Rows.Count == 0) && (pubPatientNummer > 0))
            {
                // The table name comes from the location string, e.g. a VestigingString of 01
                // gives BS01Patient. As an async void handler, the form goes on without waiting
                // for this query.
                pubdtPatient = await DataTabellen.dtAlgemeenAsync("Select * from BS" + Program.VestigingString + "Patient where PatientNummer = " + pubPatientNummer.ToString());
            }
                
        }
    }
}
