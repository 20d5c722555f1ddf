/*
 * Looks up the street and town for a Dutch postcode with one HTTP GET to a JSON web service,
 * sending the customer number and password as Basic authentication. The outcome is not returned
 * but left in the three public static fields, which every call first resets, so they hold only the
 * latest call's result. Callers await LeesPostCodeAPI, and on true read pubStraatnaam and
 * pubPlaatsaam, on false read pubFoutMeldingen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;

namespace PostcodeAPI
{
    /// <summary>
    /// Zoekt straat en plaats bij een postcode op bij de postcode-webservice (pubApiUrl).
    /// </summary>
    public static class PostCodeFuncties
    {
        /// <summary>
        /// Adres van de postcode-webservice (instelling); staat op de vervanger op deze computer.
        /// </summary>
        public static string pubApiUrl = "http://127.0.0.1:8092/postcode";

        public static string pubStraatnaam = "";
        public static string pubPlaatsaam = "";
        public static List<string> pubFoutMeldingen = new List<string>();

        [DataContract]
        private class Antwoord
        {
            [DataMember(Name = "straatnaam")] public string Straatnaam = "";
            [DataMember(Name = "plaatsnaam")] public string Plaatsnaam = "";
            [DataMember(Name = "fout")] public string Fout = "";
        }

        /// <summary>
        /// Vraagt de postcode op met klantnummer en wachtwoord van het account. Bij succes staan
        /// straat en plaats in pubStraatnaam en pubPlaatsaam; anders staat de reden in pubFoutMeldingen.
        /// Huisnummer 0 betekent zonder huisnummer.
        /// </summary>
        public static async Task<bool> LeesPostCodeAPI(string Postcode, int KlantNummer, string Wachtwoord, int Huisnummer)
        {
            pubStraatnaam = "";
            pubPlaatsaam = "";
            // A new list, not Clear, so a list a caller kept from an earlier call keeps its
            // messages.
            pubFoutMeldingen = new List<string>();

            string schoon = (Postcode ?? "").Replace(" ", "").ToUpperInvariant();
            // After spaces are removed and letters uppercased, the text must be six characters
            // with a digit at positions 0 and 3 and a letter at 4 and 5: "1234 ab" becomes
            // "1234AB" and passes, "12345A" fails.
            if (schoon.Length != 6 || !char.IsDigit(schoon[0]) || !char.IsDigit(schoon[3]) || !char.IsLetter(schoon[4]) || !char.IsLetter(schoon[5]))
            {
                pubFoutMeldingen.Add("Postcode " + Postcode + " is geen geldige postcode (1234AB)");
                return false;
            }

            string url = pubApiUrl + "?postcode=" + Uri.EscapeDataString(schoon);
            // Huisnummer 0 or negative leaves the parameter out.
            if (Huisnummer > 0) url += "&huisnummer=" + Huisnummer.ToString();

            HttpWebRequest verzoek = (HttpWebRequest)WebRequest.Create(url);
            verzoek.Method = "GET";
            verzoek.Accept = "application/json";
            // The credentials are UTF-8 "klantnummer:wachtwoord" in Base64; a null password is
            // sent as empty, so customer 42 sends "42:".
            verzoek.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(KlantNummer.ToString() + ":" + (Wachtwoord ?? "")));

            try
            {
                // GetResponseAsync throws a WebException for error status codes, so this block
                // only handles successful answers.
                using (HttpWebResponse reactie = (HttpWebResponse)await verzoek.GetResponseAsync())
                {
                    Antwoord antwoord = LeesAntwoord(reactie);
                    // DataContractJsonSerializer does not run the field initializers, so a member
                    // missing from the JSON comes back null; ?? "" keeps the fields non-null.
                    pubStraatnaam = antwoord.Straatnaam ?? "";
                    pubPlaatsaam = antwoord.Plaatsnaam ?? "";
                    return true;
                }
            }
            catch (WebException E)
            {
                HttpWebResponse reactie = E.Response as HttpWebResponse;
                // No response object means no answer arrived at all, such as a refused connection
                // or a timeout.
                if (reactie == null)
                {
                    pubFoutMeldingen.Add("Postcode-webservice niet bereikbaar: " + E.Message);
                    return false;
                }
                using (reactie)
                {
                    string fout = "";
                    // An error body that is not this JSON shape leaves fout empty, so only the
                    // status message is added.
                    try { fout = LeesAntwoord(reactie).Fout; } catch (SerializationException) { }
                    // 404 and 401 get their own text, and any other code shows its number, such as
                    // "fout 500".
                    if (reactie.StatusCode == HttpStatusCode.NotFound) pubFoutMeldingen.Add("Postcode " + schoon + " niet gevonden");
                    else if (reactie.StatusCode == HttpStatusCode.Unauthorized) pubFoutMeldingen.Add("Klantnummer of wachtwoord van de postcode-webservice onjuist");
                    else pubFoutMeldingen.Add("Postcode-webservice gaf fout " + ((int)reactie.StatusCode).ToString());
                    // De toelichting van de webservice als tweede melding
                    if (!string.IsNullOrEmpty(fout) && fout != pubFoutMeldingen[0]) pubFoutMeldingen.Add(fout);
                    // The service's own explanation is added only when it differs from the first
                    // message, so a repeated text is not shown twice.
                    return false;
                }
            }
        }

        /// <summary>
        /// Used for both success and error answers: the whole body is read as one Antwoord.
        /// </summary>
        private static Antwoord LeesAntwoord(HttpWebResponse reactie)
        {
            using (Stream stroom = reactie.GetResponseStream())
            {
                return (Antwoord)new DataContractJsonSerializer(typeof(Antwoord)).ReadObject(stroom);
            }
        }
    }
}
