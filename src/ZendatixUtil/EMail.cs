using System;
using System.Data;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ZendatixUtil
{
    public static class EMail
    {
        /// <summary>
        /// Adres van de helpdesk die meldingen uit de applicatie ontvangt.
        /// </summary>
        public static string pubHelpdeskAdres = "helpdesk@softwarehouse.example";

        /// <summary>
        /// Stuurt een melding (onderwerp, tekst) naar de helpdesk en wacht tot die verzonden is.
        /// De gebruiker krijgt bij een fout geen melding; de uitkomst is true als het mailtje weg is.
        /// </summary>
        public static bool MailToZendatixSync(string Onderwerp, string Inhoud)
        {
            string afzender = Program.pubAfzenderApplicatieEmails;
            if (string.IsNullOrEmpty(afzender)) afzender = Program.pubAfzenderVestigingEmails;

            EMailObject melding = new EMailObject();
            melding.pubAfzender = afzender;
            melding.pubGeadresseerde = pubHelpdeskAdres;
            melding.pubOnderwerp = Onderwerp;
            melding.pubInhoud = Inhoud + "\r\n\r\nGebruiker: " + Program.Gebruiker + "\r\nVestiging: " + Program.VestigingString + "\r\nComputer: " + Environment.MachineName;
            melding.Applicatie = "MailToZendatixSync";
            melding.Gebruiker = Program.Gebruiker;
            melding.m_DirectTransmit = true;
            // VerstuurSync verzendt zonder te wachten op andere taken, dus Result blokkeert niet.
            return melding.VerstuurSync(false).Result;
        }

        /// <summary>
        /// Controleert of de tekst een bruikbaar e-mailadres is: één adres, met een domein dat een punt bevat.
        /// </summary>
        public static Task<bool> validerenEmail(string EmailAdres)
        {
            if (string.IsNullOrWhiteSpace(EmailAdres)) return Task.FromResult(false);
            string adres = EmailAdres.Trim();
            try
            {
                MailAddress mailAddress = new MailAddress(adres);
                if (mailAddress.Address != adres) return Task.FromResult(false);
                string domein = mailAddress.Host;
                bool goed = domein.Contains(".") && !domein.StartsWith(".") && !domein.EndsWith(".") && adres.IndexOf(' ') == -1;
                return Task.FromResult(goed);
            }
            catch (FormatException)
            {
                return Task.FromResult(false);
            }
        }
    }
}
