/*
 * Returns a payment link for one invoice line by requesting the configured payment provider's URL
 * with the line id and branch number and returning the response body as text.
 */
using ScriptaUtil;
using System;
using System.Data;
using System.Net;
using System.Net.Security;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BeterSysUtil
{
    public class cliDeal
    {
        public static string MollyBetaalLink(int Vestiging, int PatientFactuurRegel)
        {
            var iDealPSP = Convert.ToInt32(DataTabellen.dtAlgemeen("Select * from BSccVestigingen where VestigingNummer = " + Vestiging).Rows[0]["iDealPSP"]);
            // A provider number of 0 means none is configured: ScriptaMedewerker users see a
            // dialog, others trigger an email, and the message text is returned in place of a
            // link.
            if (iDealPSP == 0)
            {
                var Melding = "Geen Payment Service Provider gedefinieerd, ga naar Instellingen-->Opties-->Algemeen, tabblad iDeal om een PSP in te stellen. Bewerking afgebroken ";
                if (ScriptaUtil.Program.ScriptaMedewerker)
                {
                    ScriptaMessageBoxNew.Show(Melding);
                }
                else
                {
                    EMail.MailToScriptaSync("Vestiging " + Vestiging + " geen PSP", Melding);
                }
                return Melding;
            }
            // Waits synchronously on the async query through Result.
            DataTable dtPSP = DataTabellen.dtAlgemeenAsync("Select * from BSccPaymentServiceProviders where PSPNummer = " + iDealPSP).Result;
            // The request URL is the provider's PSPURL followed by id and vestiging query
            // parameters.
            string AanvraagUrl = dtPSP.Rows[0]["PSPURL"] + "?id=" + PatientFactuurRegel + "&vestiging=" + Vestiging;
            return new WebClient().DownloadString(AanvraagUrl);
        }
    }
}
