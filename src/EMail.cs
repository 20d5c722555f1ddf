/*
 * Sends patient mail and SMS and records what was sent. VerstuurMailToelichtingZST takes the mail
 * text set on a sub-trajectory's contract group, fills in its fields, wraps it in an optional
 * template and hands it to the derived EMailObject for direct sending. VerstuurBulkSMS normalises
 * a mobile number and sends the text as plain mail to a gateway address. BewaarSMS,
 * BewaarEMailPatient and the obsolete VerstuurEMail write rows to patient tables.
 * EmailInstellingen copies one branch's SMTP settings into shared static Program fields for later
 * senders.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Net.Mail;
using System.Windows;
using System.Windows.Forms;
using BeterSysDataLayer.EmailOnderwerpen;
using BeterSysDataLayer.EmailTemplates;
using BeterSysDataLayer.ZKVContractGroepen;

using ZendatixUtil;

namespace BeterSysUtil
{
    public static class Email
    {
        /// <summary>
        /// Returns -1 if the sub-trajectory has no contract group (0 or -1), the group is not in
        /// the active table, or the configured mail text is inactive. Otherwise it returns the
        /// configured subject number. That happens even when the number is 0 or less and nothing is
        /// sent, and even when the patient has no address and the mail is skipped.
        /// </summary>
        static public async Task<int> VerstuurMailToelichtingZST(int ZorgSubTrajectNummer)
        {
            BeterSysDataLayer.ZorgSubTrajecten.ZorgSubTrajecten dosZorgSubTraject = await BeterSysDataLayer.ZorgSubTrajecten.ZorgSubTrajecten.ZorgSubTrajectenDossier(ZorgSubTrajectNummer);
            if (dosZorgSubTraject.pubZKVContractGroep == -1 || dosZorgSubTraject.pubZKVContractGroep == 0) return -1;

            DataTable dtContractgroepenActief = await ZKVContractGroepen.dtZKVContractGroepenActief();
            DataRow[] ContractGroepRegels = dtContractgroepenActief.Select("ZKVContractGroepNummer = " + dosZorgSubTraject.pubZKVContractGroep.ToString());

            int StandaardMailtje = -1;
            // GetUpperBound(0) is -1 for an empty array, so this tests for at least one matching
            // row; only the first row is used.
            if (ContractGroepRegels.GetUpperBound(0) > -1)
            {
                StandaardMailtje = Convert.ToInt32(ContractGroepRegels[0]["ZKVContractGroepEmail"]);
            }
            else
            {
                return -1;
            }

            // A group whose email column holds 0 or less sends nothing, and that value is returned
            // as it is.
            if (StandaardMailtje > 0)
            {
                DataRow[] tbrMailteksten = EMailOnderwerpen.dtEMailOnderwerpenActief.Select("OnderwerpNummer = " + StandaardMailtje.ToString());
                if (tbrMailteksten.GetUpperBound(0) == -1)
                {
                    ZendatixMessageBoxNew.Show("Het mailtje dat in de contractgroep is aangegeven is niet actief");
                    return -1;
                }

                int PatientNummerVul = dosZorgSubTraject.pubPatientNummer;
                string HTMLTekst = tbrMailteksten[0]["HTMLTekst"].ToString();
                string Onderwerp = tbrMailteksten[0]["Onderwerp"].ToString();

                // Subject and body go through the same replacer, so fields work in both. The
                // replacer also supplies the patient address tested below, so it must run before
                // that test.
                clVervangVelden vervangVelden = new clVervangVelden() { PatientNummer = PatientNummerVul, pubZorgSubTrajectNummer = ZorgSubTrajectNummer };
                HTMLTekst = vervangVelden.VervangVelden(HTMLTekst);
                Onderwerp = vervangVelden.VervangVelden(Onderwerp);

                // When the subject row names a template, the filled body replaces the literal
                // "[Email Content]" marker in the template content. An unknown or inactive
                // template leaves the body unwrapped, with no message.
                if (Convert.ToInt32(tbrMailteksten[0]["EmailTemplateNummer"]) > 0)
                {
                    DataRow[] EmailTemplates = BeterSysDataLayer.EmailTemplates.EmailTemplates.dtEmailTemplatesActief.Select("EmailTemplateNummer = " + tbrMailteksten[0]["EmailTemplateNummer"].ToString());
                    if (EmailTemplates.GetUpperBound(0) != -1)
                    {
                        HTMLTekst = EmailTemplates[0]["EmailTemplateInhoud"].ToString().Replace("[Email Content]", HTMLTekst);
                    }
                }

                // pubGeadresseerde receives the patient number as text, and the derived setter
                // resolves it to the stored address. The sender set by the constructor is
                // overwritten with VestEmail from row 0 of Program.dtVestiging.
                EMailObject emailverzenden = new EMailObject(ZendatixUtil.Program.Vestiging, Program.Gebruiker);
                emailverzenden.pubPatientNummer = PatientNummerVul;
                emailverzenden.pubGeadresseerde = PatientNummerVul.ToString();
                emailverzenden.m_DirectTransmit = true;
                emailverzenden.pubAfzender = Program.dtVestiging.Rows[0]["VestEmail"].ToString();
                emailverzenden.VerzendAsHTML = Convert.ToBoolean(tbrMailteksten[0]["IsHTML"]);
                emailverzenden.pubInhoud = HTMLTekst;
                emailverzenden.pubOnderwerp = Onderwerp;
                // The empty test uses the replacer's patient email field rather than the resolved
                // recipient.
                if (vervangVelden.patientemail.VeldInhoud == "")
                {
                    ZendatixMessageBoxNew.Show("Patient " + PatientNummerVul.ToString() + " heeft geen email adres, toelichting niet verzonden");
                }
                else
                {
                    await emailverzenden.Verstuur();
                }


            }
            return StandaardMailtje;
        }


        /// <summary>
        /// Returns true only when the gateway mail is sent. Non-digits are stripped first, so
        /// "06-12345678" becomes "0612345678": 10 digits starting "06", rewritten to "31612345678".
        /// An 11-digit number must already start "316". Any other length, or a branch with no row
        /// or an empty SMSAfzender, returns false before sending.
        /// </summary>
        static public async Task<bool> VerstuurBulkSMS(string GSM, string Inhoud, int PatientNummer)
        {
            GSM = ZendatixUtils.ExtractCijfers(GSM);

            DataTable dtVestiging = DataTabellen.dtAlgemeen("Select VestEmail, SMSAfzender from BSccVestigingen where (((BSccVestigingen.VestigingNummer) = " + Program.Vestiging.ToString() + "));");
            if (dtVestiging.Rows.Count == 0) return false;
            if (dtVestiging.Rows[0]["SMSAfzender"].ToString() == "") return false;

            if (GSM.Length == 10)
            {
                if (GSM.Substring(0, 2) != "06") return false;
                GSM = "31" + GSM.Substring(1);
            }
            else if (GSM.Length == 11)
            {
                if (GSM.Substring(0, 3) != "316") return false;
            }
            else return false;

            // The number becomes the local part of the gateway address and the subject is a fixed
            // string. EMail2SMS makes the saved contact use the body as subject, and
            // pubOnderwerpBewaren is the subject Bewaar stores. pubPatientNummer is set before
            // pubGeadresseerde because the initializer assigns in written order and the setter
            // reads it for non-numeric addresses.
            if (await new EMailObject(ZendatixUtil.Program.Vestiging, Program.Gebruiker) { pubPatientNummer = PatientNummer, pubAfzender = "betersys@afzender.example", pubGeadresseerde = GSM + "@bulksms.net", pubInhoud = Inhoud, pubOnderwerp = "SMS_PASSWORD [cost_route:3] [sender:PRAKTIJK]", pubOnderwerpBewaren = "SMS patient " + PatientNummer.ToString(), VerzendAsHTML = false, EMail2SMS = true, m_DirectTransmit = true }.VerstuurSync(true))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Being async void, it returns to the caller at its first await, and the caller gets no
        /// task to wait on. It writes one SMS row numbered from system key 720 and one contact row
        /// numbered from key 530. Double quotes in the text become single quotes because the value
        /// is wrapped in double quotes. PatientNummer goes in unquoted, so it must be numeric text.
        /// </summary>
        static public async void BewaarSMS(string PatientNummer, string GSM, string Inhoud)
        {
            await Formulieren.RunSQLAsync("Insert into BS" + ZendatixUtil.Program.VestigingString + "PatientSMS (SMSNummer, PatientNummer, GSM, Inhoud, SMSDatum, SMSTijd, Gebruiker) values (" + (await DataTabellen.HaalSysteemTabelInt(ZendatixUtil.Program.Vestiging, 720)).ToString() + ", " + PatientNummer + ", '" + Formulieren.EscapeQuotes(GSM) + "', \"" + Formulieren.EscapeQuotes(Inhoud.Replace("\"", "'")) + "\", " + ZendatixMySql.MaakMySqlDatum(DateTime.Today, true) + ", " + ZendatixMySql.MaakMySqlTijd(DateTime.Now, true) + ", '" + ZendatixUtil.Program.Gebruiker + "');", true);
            await Formulieren.RunSQLAsync("Insert into BS" + ZendatixUtil.Program.VestigingString + "PatientContact (PatientContactNummer, PatientNummer, ContactDatum, ContactSoort, ContactOmschrijving, ContactInhoud) values (" + (await DataTabellen.HaalSysteemTabelInt(ZendatixUtil.Program.Vestiging, 530)).ToString() + ", " + PatientNummer + ", " + ZendatixMySql.MaakMySqlDatum(DateTime.Today, true) + ", 'SMS', 'SMS " + ZendatixMySql.MaakMySqlDatumTijd(DateTime.Now, false) + ", " + ZendatixUtil.Program.Gebruiker + "', \"" + Formulieren.EscapeQuotes(Inhoud.Replace("\"", "'")) + "\") ", true);
        }

        /// <summary>
        /// Returns the branch's SMSMethode value, or 0 when the branch has no row.
        /// </summary>
        static public int HeeftSMS(int Vestiging)
        {
            DataTable dtMethode = DataTabellen.dtAlgemeen("Select SMSMethode from BSccVestigingen where (((VestigingNummer) = " + Vestiging.ToString() + "));");
            if (dtMethode.Rows.Count > 0)
            {
                return Convert.ToInt32(dtMethode.Rows[0]["SMSMethode"]);
            }
            return 0;
        }

        /// <summary>
        /// An empty table returns at once and shows a message only to ZendatixMedewerker users. The
        /// branch number must be in the table, since regels[0] is read without a count check. User,
        /// password and server are stored as secure strings; the port is stored as an int.
        /// </summary>
        static public void EmailInstellingen(DataTable dtVestigingen, int VestigingNummer)
        {
            if (dtVestigingen.Rows.Count == 0)
            {
                if (ZendatixUtil.Program.ZendatixMedewerker)
                {
                    ZendatixMessageBoxNew.Show("Vestingentabel is leeg, email instellingen kunnen niet gemaakt worden");
                }
                return;
            }
            DataRow[] regels = dtVestigingen.Select("VestigingNummer = " + VestigingNummer.ToString());
            ZendatixUtil.Program.pubEmailSMTPUser = ZendatixUtil.Encryptie.ToSecureString(regels[0]["EmailSMTPUser"].ToString());
            ZendatixUtil.Program.pubEmailSMTPPassword = ZendatixUtil.Encryptie.ToSecureString(regels[0]["EmailSMTPPassword"].ToString());
            ZendatixUtil.Program.pubEmailSMTPServer = ZendatixUtil.Encryptie.ToSecureString(regels[0]["EmailSMTPServer"].ToString());
            ZendatixUtil.Program.pubemailSMTPPort = Convert.ToInt32(regels[0]["EmailSMTPPort"]);
        }

        /// <summary>
        /// Sends through the base ZendatixUtil.EMailObject, so the patient lookup and per-recipient
        /// saving of the derived class do not apply here. After a successful send it stores the
        /// mail through BewaarEMailPatient and then writes a contact row that points to it.
        /// </summary>
        [Obsolete("Gebruik ZendatixUtil.Emailobject")]
        static
        public async Task<bool> VerstuurEMail(int Vestiging, string Geadresseerde, string Inhoud, string Onderwerp, int PatientNummer, string Gebruiker, bool OpslaanEMail, string CC, string BCC, ListBox lsAttachment, bool UseDefaultCredentials, string AfzenderEmailAdres, bool EmailToSMS, bool VerzendAsHTML)
        {
            ZendatixUtil.EMailObject emailverzenden = new ZendatixUtil.EMailObject();

            // An empty sender falls back to VestEmail in row 0 of Program.dtVestiging.
            if (AfzenderEmailAdres == "")
            {
                AfzenderEmailAdres = Program.dtVestiging.Rows[0]["VestEmail"].ToString();
            }

            emailverzenden.pubGeadresseerde = Geadresseerde;
            emailverzenden.pubAfzender = AfzenderEmailAdres;
            if (CC != "") emailverzenden.CC = CC;
            if (BCC != "") emailverzenden.BCC = BCC;
            emailverzenden.pubInhoud = Inhoud;
            emailverzenden.pubOnderwerp = Onderwerp;
            emailverzenden.Applicatie = "BeterSys";
            emailverzenden.Gebruiker = Gebruiker;
            emailverzenden.VerzendAsHTML = VerzendAsHTML;
            emailverzenden.m_DirectTransmit = true;

            try
            {
                // A failed send returns false before anything is saved.
                if (!await emailverzenden.Verstuur()) return false;
                int EMailNummer = 0;

                if (EmailToSMS)
                {
                    // For SMS the stored address is "SMS" plus the first 11 characters of the
                    // recipient. For "31612345678@gateway" that gives "SMS31612345678". A shorter
                    // recipient throws here, after sending, and reaches the general handler, which
                    // returns false.
                    EMailNummer = await BewaarEMailPatient(Vestiging, PatientNummer, DateTime.Today, Inhoud, Inhoud, "SMS" + Geadresseerde.Substring(0, 11), Gebruiker);
                }
                else
                {
                    EMailNummer = await BewaarEMailPatient(Vestiging, PatientNummer, DateTime.Today, Onderwerp, Inhoud, Geadresseerde, Gebruiker);
                }
                // The sound is skipped for these two user names.
                if (Gebruiker != "BeterSysMono" && Gebruiker != "SendSMSReminder")
                {
                    System.Media.SystemSounds.Asterisk.Play();
                }

                string[] velden = new string[] { "PatientNummer",
                        "ContactDatum",
                        "ContactSoort",
                        "ContactOmschrijving",
                        "ContactTabelNummer",
                        "ContactInhoud"
                    };
                // A subject containing the gateway marker is stored in the contact row as
                // "Verzonden SMS" instead of the raw subject.
                if (Onderwerp.IndexOf("SMS_PASSWORD") > -1)
                {
                    Onderwerp = "Verzonden SMS";
                }

                // ContactTabelNummer holds the EMailNummer returned above, which links the contact
                // row to the stored mail; system key 530 supplies PatientContactNummer.
                string[] waardes = new string[] { PatientNummer.ToString(), ZendatixMySql.MaakMySqlDatum(DateTime.Today, true), "EMail", Onderwerp, EMailNummer.ToString(), "Zie Email" };
                await Formulieren.BewaarGegevens("PatientContact", Vestiging, "", await DataTabellen.HaalSysteemTabelInt(Vestiging, 530), "PatientContactNummer", velden, waardes, true);
            }
            catch (ArgumentNullException E)
            {
                ZendatixMessageBoxNew.Show("Het verzenden van de Email is niet gelukt, de reden is ArgumentNullException, de foutmelding is "
                    + E.Message + "\r\nGeef deze informatie door aan Zendatix Consultancy");
                return false;
            }
            catch (ObjectDisposedException E)
            {
                ZendatixMessageBoxNew.Show("Het verzenden van de Email is niet gelukt, de reden is ObjectDisposedException, de foutmelding is "
                    + E.Message + "\r\nGeef deze informatie door aan Zendatix Consultancy");
                return false;
            }
            catch (InvalidOperationException E)
            {
                ZendatixMessageBoxNew.Show("Het verzenden van de Email is niet gelukt, de reden is InvalidOperationException, de foutmelding is "
                    + E.Message + "\r\nGeef deze informatie door aan Zendatix Consultancy");
                return false;
            }
            catch (SmtpFailedRecipientException E)
            {
                // This handler must stay before the SmtpException one because
                // SmtpFailedRecipientException derives from SmtpException.
                ZendatixMessageBoxNew.Show("Het verzenden van de Email is niet gelukt, de reden is SmtpException, de foutmelding is "
                    + E.Message + "\r\nGeef deze informatie door aan Zendatix Consultancy");
                return false;
            }
            catch (SmtpException E)
            {
                // Unlike the other handlers, this one does not return false, so control reaches
                // the final return true.
                if (ZendatixUtil.Program.ZendatixMedewerker)
                {
                    ZendatixMessageBoxNew.Show("smtp exception: " + E.Message);
                }
            }
            catch (Exception E)
            {
                ZendatixMessageBoxNew.Show("Het verzenden van de Email is niet gelukt");
                if (Gebruiker == "BeheerGebruiker")
                {
                    ZendatixMessageBoxNew.Show(E.Message);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// The number from system key 503 becomes EMailNummer and is returned so callers can link
        /// contact rows to it. Backslashes become "-" and single quotes become backticks before
        /// escaping. Gebruiker is quoted here because the values are passed as SQL literals. The
        /// row is saved under Program.Vestiging; the Vestiging parameter only selects the number.
        /// </summary>
        static public async Task<int> BewaarEMailPatient(int Vestiging, int PatientNummer, System.DateTime Datum, string EmailOnderwerp, string EMailInhoud, string EMailAdres, string Gebruiker)
        {
            int EMailNummer = await DataTabellen.HaalSysteemTabelInt(Vestiging, 503);
            EMailInhoud = EMailInhoud.Replace(@"\", "-").Replace("'", "`");
            string[] velden = new string[] { "PatientNummer",
                "EMailAdres",
                "Datum",
                "EMailInhoud",
                "EMailOnderwerp",
                "Gebruiker",
                "DatumTijd"
            };
            string[] waardes = new string[] { PatientNummer.ToString(),
                EMailAdres,
                ZendatixMySql.MaakMySqlDatum(Datum, true),
                ZendatixUtil.Formulieren.EscapeQuotes(EMailInhoud),
                ZendatixUtil.Formulieren.EscapeQuotes(EmailOnderwerp),
                "'" + Gebruiker + "'",
                ZendatixMySql.MaakMySqlDatumTijd(DateTime.Now, true)
            };

            await Formulieren.BewaarGegevens("PatientEMail", Program.Vestiging, "", EMailNummer, "EMailNummer", velden, waardes, false);
            return EMailNummer;
        }
    }
}
