using System;
using System.Data;
using System.Net;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ZendatixUtil
{
    /// <summary>
    /// Een mailtje: geadresseerden, CC, BCC, onderwerp en inhoud, verzonden over SMTP met de
    /// instellingen in ZendatixUtil.Program (pubEmailSMTPServer/Port/User/Password, gevuld door
    /// BeterSysUtil.Email.EmailInstellingen uit BSccVestigingen).
    /// </summary>
    public class EMailObject
    {
        protected const int MaxAdressen = 50;

        protected string[] m_Geadresseerde = new string[MaxAdressen];
        protected int m_GeadresseerdeGevuld = 0;
        protected string[] m_CC = new string[MaxAdressen];
        protected int m_CCGevuld = 0;
        protected string[] m_BCC = new string[MaxAdressen];
        protected int m_BCCGevuld = 0;
        protected string m_Onderwerp = "";
        protected string m_Inhoud = "";
        protected string m_ReturnString = "";

        /// <summary>
        /// Direct verzenden; er is geen wachtrij, dus een mailtje gaat bij Verstuur altijd direct weg.
        /// </summary>
        public bool m_DirectTransmit = true;

        public string pubAfzender = "";
        public string pubOnderwerpBewaren = "";
        public string Applicatie = "";
        public string Gebruiker = "";
        public bool VerzendAsHTML = false;

        /// <summary>
        /// Poort die geprobeerd wordt als de SMTP-server op de ingestelde poort niet te bereiken is (0 = geen).
        /// </summary>
        public int SMTPPortAlternatief = 0;

        public EMailObject()
        {
        }

        /// <summary>
        /// Lezen geeft de geadresseerden gescheiden door ';'; schrijven voegt een geadresseerde toe.
        /// </summary>
        public virtual string pubGeadresseerde
        {
            get { return string.Join(";", m_Geadresseerde, 0, m_GeadresseerdeGevuld); }
            set { VoegToe(m_Geadresseerde, ref m_GeadresseerdeGevuld, value); }
        }

        public string CC
        {
            get { return string.Join(";", m_CC, 0, m_CCGevuld); }
            set { VoegToe(m_CC, ref m_CCGevuld, value); }
        }

        public string BCC
        {
            get { return string.Join(";", m_BCC, 0, m_BCCGevuld); }
            set { VoegToe(m_BCC, ref m_BCCGevuld, value); }
        }

        public string pubOnderwerp
        {
            get { return m_Onderwerp; }
            set { m_Onderwerp = value ?? ""; }
        }

        public string pubInhoud
        {
            get { return m_Inhoud; }
            set { m_Inhoud = value ?? ""; }
        }

        /// <summary>
        /// Melding van de laatste fout, leeg als alles goed ging.
        /// </summary>
        public string pubReturnString
        {
            get { return m_ReturnString; }
        }

        // Een waarde met meerdere adressen (gescheiden door ; of ,) geeft meerdere regels.
        private void VoegToe(string[] lijst, ref int gevuld, string waarde)
        {
            if (waarde == null) return;
            foreach (string deel in waarde.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string adres = deel.Trim();
                if (adres == "") continue;
                if (gevuld >= lijst.Length)
                {
                    m_ReturnString = "Te veel adressen in mailtje, maximaal " + lijst.Length.ToString();
                    return;
                }
                lijst[gevuld] = adres;
                gevuld++;
            }
        }

        /// <summary>
        /// Er is in deze klasse geen opslag van mailtjes; een afgeleide klasse bewaart het bij de patient.
        /// </summary>
        public virtual async Task<bool> Bewaar()
        {
            return false;
        }

        public virtual async Task<bool> Verstuur()
        {
            return await VerstuurSync();
        }

        /// <summary>
        /// Verstuurt het mailtje over SMTP en wacht tot het verzonden is. Bij een fout staat de
        /// melding in pubReturnString en krijgt een interactieve gebruiker een melding.
        /// </summary>
        public virtual async Task<bool> VerstuurSync(bool Interactief = true)
        {
            m_ReturnString = "";
            if (m_GeadresseerdeGevuld == 0)
            {
                m_ReturnString = "Geen geadresseerde ingevuld";
            }
            else if (string.IsNullOrEmpty(pubAfzender))
            {
                m_ReturnString = "Geen afzender ingevuld";
            }
            else
            {
                string server = TekstVan(Program.pubEmailSMTPServer);
                if (server == "")
                {
                    m_ReturnString = "Geen SMTP-server ingesteld (BSccVestigingen.EmailSMTPServer)";
                }
                else
                {
                    try
                    {
                        using (MailMessage bericht = MaakBericht())
                        {
                            try
                            {
                                Verzend(bericht, server, Program.pubemailSMTPPort);
                            }
                            catch (SmtpException) when (SMTPPortAlternatief > 0 && SMTPPortAlternatief != Program.pubemailSMTPPort)
                            {
                                Verzend(bericht, server, SMTPPortAlternatief);
                            }
                        }
                        return true;
                    }
                    catch (Exception E)
                    {
                        m_ReturnString = "Mailtje niet verzonden: " + E.Message;
                    }
                }
            }
            if (Interactief && Program.m_FormsApplication) ZendatixMessageBoxNew.Show(m_ReturnString);
            return false;
        }

        private MailMessage MaakBericht()
        {
            MailMessage bericht = new MailMessage();
            bericht.From = new MailAddress(pubAfzender);
            for (int i = 0; i < m_GeadresseerdeGevuld; i++) bericht.To.Add(m_Geadresseerde[i]);
            for (int i = 0; i < m_CCGevuld; i++) bericht.CC.Add(m_CC[i]);
            for (int i = 0; i < m_BCCGevuld; i++) bericht.Bcc.Add(m_BCC[i]);
            bericht.Subject = m_Onderwerp;
            bericht.Body = m_Inhoud;
            bericht.IsBodyHtml = VerzendAsHTML;
            bericht.BodyEncoding = System.Text.Encoding.UTF8;
            bericht.SubjectEncoding = System.Text.Encoding.UTF8;
            if (!string.IsNullOrEmpty(Applicatie)) bericht.Headers.Add("X-Applicatie", Applicatie);
            if (!string.IsNullOrEmpty(Gebruiker)) bericht.Headers.Add("X-Gebruiker", Gebruiker);
            return bericht;
        }

        private static void Verzend(MailMessage bericht, string server, int poort)
        {
            using (SmtpClient smtp = new SmtpClient(server, poort > 0 ? poort : 25))
            {
                string gebruiker = TekstVan(Program.pubEmailSMTPUser);
                if (gebruiker != "")
                {
                    smtp.Credentials = new NetworkCredential(gebruiker, TekstVan(Program.pubEmailSMTPPassword));
                }
                // Poort 587 is de submission-poort met STARTTLS; de andere poorten zonder versleuteling.
                smtp.EnableSsl = poort == 587;
                smtp.Send(bericht);
            }
        }

        private static string TekstVan(SecureString waarde)
        {
            if (waarde == null || waarde.Length == 0) return "";
            IntPtr p = Marshal.SecureStringToGlobalAllocUnicode(waarde);
            try
            {
                return Marshal.PtrToStringUni(p);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(p);
            }
        }
    }
}
