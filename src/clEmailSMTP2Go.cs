/*
 * Copies recipients, subject, sender and an HTML body into a clSMTP2GO sender and returns that
 * sender's result.
 */
using ScriptaUtil;

namespace BeterSysUtil
{
    public class clEmailSMTP2Go
    {
        public string[] Aan;
        public string Onderwerp;
        public string Inhoud;
        public string Afzender;

        public bool VerstuurSMTP2GoEmail()
        {

            clSMTP2GO SMTP = new clSMTP2GO();
            SMTP.pubEmailFrom = Afzender;
            // Every entry of Aan becomes a recipient, so Aan must be set before calling.
            for (int vi = 0; vi <= Aan.GetUpperBound(0); vi++)
            {
                SMTP.pubEmailTo.Add(Aan[vi]);
            }
            SMTP.pubEmailSubject = Onderwerp;
            SMTP.pubEmailBody = Inhoud;
            SMTP.pubEmailHTML = true;
            return SMTP.VerstuurEmail();
        }
    }
}
