/*
 * Links outgoing mail to patients. Setting pubGeadresseerde to a patient number looks up that
 * patient's address, or takes EmailAfwijkend, and keeps the number for that recipient slot. Any
 * other value is used as the address, and the patient number comes from pubPatientNummer or from a
 * lookup by address. Verstuur routes to VerstuurSync, which after a successful base send writes
 * mail, contact, interaction and CC/BCC rows for each recipient.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZendatixUtil;
using BeterSysDataLayer.Patient;
using BeterSysDataLayer.PatientEmail;
using BeterSysDataLayer.EmailTemplates;

namespace BeterSysUtil
{
    public class EMailObject : ZendatixUtil.EMailObject
    {
        protected int m_mailNummer;

        /// <summary>
        /// When true, the saved subject is the mail body.
        /// </summary>
        protected bool m_Email2SMS;

        protected string m_Gebruiker;

        /// <summary>
        /// Overwritten for each recipient while saving, so after a send it holds the last contact
        /// number written.
        /// </summary>
        public int ContactNummer;

        /// <summary>
        /// For a plain address it must be set before pubGeadresseerde. The setter uses it and then
        /// resets it to 0, so each further address needs it set again. Bewaar also reads it.
        /// </summary>
        public int pubPatientNummer;

        /// <summary>
        /// When non-empty, replaces the patient's stored address. It must be set before
        /// pubGeadresseerde.
        /// </summary>
        public string EmailAfwijkend;

        /// <summary>
        /// Reads the subject row by number without filtering on active rows and assumes the row
        /// exists. Unlike VerstuurMailToelichtingZST it applies no template and does not test for
        /// an empty patient address.
        /// </summary>
        static public async Task<bool> VerstuurEmailAanPatient(int PatientNummer, int EmailNummer)
        {
            await Patient.PatientDossier(PatientNummer); //nodig;  

            DataTable dtMail = await DataTabellen.dtAlgemeenAsync("Select * from BS" + Program.VestigingString + "EMailOnderwerpen where OnderwerpNummer = " + EmailNummer.ToString());

            EMailObject eMailObject = new EMailObject(Program.Vestiging, Program.Gebruiker) { pubPatientNummer = PatientNummer, pubGeadresseerde = PatientNummer.ToString() };
            eMailObject.m_DirectTransmit = true;
            clVervangVelden vervangVelden = new clVervangVelden();
            vervangVelden.PatientNummer = PatientNummer;
            eMailObject.pubOnderwerp = vervangVelden.VervangVelden(dtMail.Rows[0]["Onderwerp"].ToString());
            eMailObject.pubInhoud = vervangVelden.VervangVelden(dtMail.Rows[0]["HTMLTekst"].ToString());
            eMailObject.pubAfzender = Program.dtVestiging.Rows[0]["VestEmail"].ToString();
            eMailObject.VerzendAsHTML = Convert.ToBoolean(dtMail.Rows[0]["IsHTML"]);

            return await eMailObject.Verstuur();
        }







        /// <summary>
        /// -1 means not set, and the pubGeadresseerde setter refuses every address while it is -1.
        /// </summary>
        protected int m_Vestiging = -1;

        protected string m_VestigingString = "000";

        /// <summary>
        /// Holds the patient number for each recipient slot, parallel to the base m_Geadresseerde
        /// array and sized by MaxAdressen.
        /// </summary>
        protected int[] m_PatientNummerAan = new int[MaxAdressen];

        /// <summary>
        /// Server number passed to the read queries in the setter.
        /// </summary>
        protected int m_ServerNummerRead = 1;

        /// <summary>
        /// The default sender is Program.pubAfzenderVestigingEmails, which callers often replace.
        /// The alternative SMTP port is set to 2525.
        /// </summary>
        public EMailObject(int Vestiging, string Gebruiker)
        {
            m_Vestiging = Vestiging;
            m_VestigingString = Program.VestigingString;
            m_Gebruiker = Gebruiker;
            pubAfzender = ZendatixUtil.Program.pubAfzenderVestigingEmails;
            SMTPPortAlternatief = 2525;
            this.Gebruiker = Gebruiker;
            Applicatie = "BeterSysUtil.EmailObject";
        }

        public bool EMail2SMS
        {
            get { return m_Email2SMS; }
            set { m_Email2SMS = value; }
        }

        public override string pubGeadresseerde
        {
            set
            {
                // Records the message in m_ReturnString, shows it only in forms applications and
                // leaves the recipient unset.
                if (m_Vestiging == -1)
                {
                    m_ReturnString = "Vestiging is nog niet ingevuld";
                    if (ZendatixUtil.Program.m_FormsApplication) ZendatixMessageBoxNew.Show(m_ReturnString);
                    return;
                }

                try
                {
                    // A non-numeric value throws here and takes the catch path as an address. A
                    // numeric value with no patient row throws on Rows[0] and is also treated as
                    // an address; for example, "12" becomes recipient "12". This path writes slot
                    // m_GeadresseerdeGevuld before calling the base setter, while the catch path
                    // writes m_GeadresseerdeGevuld - 1 after it.
                    int Nummer = Convert.ToInt32(value);

                    DataTable dtEmailAdres = DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "Patient where PatientNummer = " + value + ";", m_ServerNummerRead);
                    m_PatientNummerAan[m_GeadresseerdeGevuld] = Convert.ToInt32(value);
                    if (EmailAfwijkend == "" || EmailAfwijkend == null) base.pubGeadresseerde = dtEmailAdres.Rows[0]["PatientEmail"].ToString();
                    else base.pubGeadresseerde = EmailAfwijkend;


                }
                catch (Exception)
                {
                    base.pubGeadresseerde = value;

                    if (pubPatientNummer == 0)
                    {

                        // Sends a notice mail, then looks the address up; the lookup is skipped
                        // when VestigingString is "cc".
                        ZendatixUtil.EMail.MailToZendatixSync("Mailadres wordt gebruikt om patientnummer te vinden", "BeterSysUtil.EMailObject.Geadresseerde, aangeroepen om vanaf emailadres " + value + " patientnummer te zoeken");


                        if (ZendatixUtil.Program.VestigingString != "cc")
                        {
                            DataTable dtPatientNummer = DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "Patient where PatientEmail = '" + ZendatixUtil.Formulieren.EscapeQuotes(value) + "';", m_ServerNummerRead);
                            if (dtPatientNummer.Rows.Count > 0)
                            {
                                m_PatientNummerAan[m_GeadresseerdeGevuld - 1] = Convert.ToInt32(dtPatientNummer.Rows[0]["PatientNummer"].ToString());
                            }
                            else
                            {
                                ZendatixMessageBoxNew.Show("PatientNummer niet kunnen vinden, BeterSysUtil.EMailObject, waarschuw Zendatix Consultancy");
                            }
                        }
                    }
                    else
                    {
                        // Uses the preset number for the slot the base setter just filled, then
                        // clears it.
                        m_PatientNummerAan[m_GeadresseerdeGevuld - 1] = pubPatientNummer;
                        pubPatientNummer = 0;
                    }


                }


            }
        }

        public override async Task<bool> Bewaar()
        {
            PatientEMail model = new PatientEMail();

            model.pubEMailOnderwerp = pubOnderwerp;
            model.pubEMailInhoud = pubInhoud;
            model.pubPatientNummer = pubPatientNummer;
            // pubOnderwerpBewaren, when non-empty, replaces the subject that is stored.
            if (pubOnderwerpBewaren != "") model.pubEMailOnderwerp = pubOnderwerpBewaren;
            return await model.SaveData();
        }


        public override async Task<bool> VerstuurSync(bool Interactief = true)
        {
            // Rows are saved only after a successful send. Exceptions raised while saving
            // propagate to the caller, and the send result is returned unchanged.
            bool Verstuurd = await base.VerstuurSync(Interactief);

            if (Verstuurd)
            {
                await BewaarVerzondenMailtje();
            }
            else
            {
                if (ZendatixUtil.Program.m_FormsApplication) ZendatixMessageBoxNew.Show("Mailtje niet verstuurd, neem contact op met Zendatix Consultancy");
            }
            return Verstuurd;
        }

        public override async Task<bool> Verstuur()
        {
            // Delegating here means both entry points save what was sent.
            return await VerstuurSync();
        }

        private async Task BewaarVerzondenMailtje()
        {
            // Each recipient gets a fresh mail number (system key 503) and contact number (key
            // 530), plus an interaction number by name. Rows are still written when the patient
            // number is 0; only a notice and a message are given. Backslashes and double quotes
            // become "-" because these values sit inside double quotes. m_Inhoud is changed in
            // place, so the object's body keeps the replacement.
            for (int i = 0; i < m_GeadresseerdeGevuld; i++)
            {
                int EMailNummer = await DataTabellen.HaalSysteemTabelInt(m_Vestiging, 503);
                ContactNummer = await DataTabellen.HaalSysteemTabelInt(m_Vestiging, 530);

                string Onderwerp = m_Onderwerp;
                if (m_Email2SMS) Onderwerp = m_Inhoud;

                if (m_PatientNummerAan[i].ToString() == "0")
                {
                    ZendatixUtil.EMail.MailToZendatixSync("PatientNummer niet gevuld in emailobject", "BeterSysUti.EmailObject.Verstuur" + "\r\n" + m_Inhoud);
                    ZendatixMessageBoxNew.Show("PatientNummer is niet gevuld in mailtje, kan daarom niet bewaard worden, waarschuw Zendatix Consultancy");
                }

                m_Inhoud = m_Inhoud.Replace(@"\", "-").Replace("\"", "-");
                Onderwerp = Onderwerp.Replace(@"\", "-").Replace("\"", "-");


                await Formulieren.RunSQLAsync("Insert into BS" + m_VestigingString + "PatientEMail (EMailNummer, PatientNummer, Datum, DatumTijd, EMailInhoud, EMailOnderwerp, Gebruiker, EMailAdres, EMailComputer) Values (" + EMailNummer.ToString() + ", " + m_PatientNummerAan[i].ToString() + ", " + ZendatixMySql.MaakMySqlDatum(DateTime.Today) + ", " + ZendatixMySql.MaakMySqlDatumTijd(DateTime.Now, true) + ", \"" + m_Inhoud + "\", '" + ZendatixUtil.Formulieren.EscapeQuotes(Onderwerp) + "', '" + m_Gebruiker + "', '" + ZendatixUtil.Formulieren.EscapeQuotes(m_Geadresseerde[i]) + "', '" + System.Environment.MachineName + "')", false);

                string strVerwijzing = "\"zie email" + "\"";
                await Formulieren.RunSQLAsync("Insert into BS" + m_VestigingString + "PatientContact (PatientContactNummer, PatientNummer, ContactDatum, ContactSoort, ContactOmschrijving, ContactTabelNummer, ContactInhoud, ContactSoortNummer, Alert, Gebruiker, Computer) Values (" + ContactNummer.ToString() + ", " + m_PatientNummerAan[i].ToString() + ", " + ZendatixMySql.MaakMySqlDatum(DateTime.Today) + ", 'EMail', \"" + Onderwerp + "\", " + EMailNummer.ToString() + ", " + strVerwijzing + ", 10002, false, '" + m_Gebruiker + "', '" + System.Environment.MachineName + "');", true);

                // The interaction row uses InteractieDocument to point to this recipient's
                // EMailNummer.
                await Formulieren.RunSQLAsync("Insert into BS" + ZendatixUtil.Program.VestigingString + "PatientInteracties ( InteractieNummer,InteractieType,PatientNummer,InteractieActief,InteractieComputer,InteractieDatum,InteractieDocument,InteractieGebruiker,InteractieTitel,InteractieVerslag ) values (" + (await DataTabellen.HaalSysteemTabelIntOpNaam(@"InteractieNummer")).ToString() + ", 18 ," + m_PatientNummerAan[i].ToString() + ",1,'" + System.Environment.MachineName + "','" + ZendatixMySql.MaakMySqlDatumTijd(DateTime.Now, false) + "'," + EMailNummer.ToString() + ",'" + ZendatixUtil.Program.Gebruiker + "',\"" + Onderwerp + "\",'')", true);

                // CC and BCC rows are written for every recipient, each linked to that recipient's
                // mail number. With two recipients and one CC address, two CC rows are written.
                for (int x = 0; x < m_CCGevuld; x++)
                {
                    await Formulieren.RunSQLAsync("Insert into BS" + m_VestigingString + "PatientEMailCC (EMailCCNummer, EMailNummer, CCofBCC, EMailAdres) values (" + (await DataTabellen.HaalSysteemTabelIntOpNaam("EMailCCNummer")).ToString() + ", " + EMailNummer.ToString() + ", 'CC', ' " + ZendatixUtil.Formulieren.EscapeQuotes(m_CC[x]) + "');", true);
                }

                for (int x = 0; x < m_BCCGevuld; x++)
                {
                    await Formulieren.RunSQLAsync("Insert into BS" + m_VestigingString + "PatientEMailCC (EMailCCNummer, EMailNummer, CCofBCC, EMailAdres) values (" + (await DataTabellen.HaalSysteemTabelIntOpNaam("EMailCCNummer")).ToString() + ", " + EMailNummer.ToString() + ", '(BCC)', '" + ZendatixUtil.Formulieren.EscapeQuotes(m_BCC[x]) + "');", true);
                }
            }
        }

    }
}
