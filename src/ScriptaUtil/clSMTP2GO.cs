/*
 * Sends one mail through a JSON web API. VerstuurEmail first requires at least one recipient. It
 * then builds the request body by hand, quoting each string with JsonTekst, posts it to the static
 * URL with the static key, and reads the succeeded and failed counts from the reply. Callers fill
 * the pub fields first and read pubFoutmelding after a false result.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace ScriptaUtil
{
    /// <summary>
    /// Verstuurt een mailtje via de web-API van SMTP2GO: een HTTP POST met JSON naar pubApiUrl.
    /// </summary>
    public class clSMTP2GO
    {
        /// <summary>
        /// Adres van de API (instelling); staat op de vervanger op deze computer.
        /// </summary>
        public static string pubApiUrl = "http://127.0.0.1:8091/v3/email/send";

        /// <summary>
        /// API-sleutel van het account (instelling).
        /// </summary>
        public static string pubApiKey = "";

        public string pubEmailFrom = "";
        public List<string> pubEmailTo = new List<string>();
        public string pubEmailSubject = "";
        public string pubEmailBody = "";
        public bool pubEmailHTML = false;

        /// <summary>
        /// Melding van de API of van de verbinding als het verzenden niet lukte.
        /// </summary>
        public string pubFoutmelding = "";

        /// <summary>
        /// True als de API alle geadresseerden heeft aangenomen.
        /// </summary>
        public bool VerstuurEmail()
        {
            // Cleared first, so a message from an earlier call never survives into a later
            // success.
            pubFoutmelding = "";
            if (pubEmailTo.Count == 0)
            {
                pubFoutmelding = "Geen geadresseerde";
                return false;
            }

            StringBuilder json = new StringBuilder();
            json.Append("{\"api_key\":").Append(JsonTekst(pubApiKey));
            json.Append(",\"sender\":").Append(JsonTekst(pubEmailFrom));
            json.Append(",\"to\":[");
            for (int i = 0; i < pubEmailTo.Count; i++)
            {
                if (i > 0) json.Append(",");
                json.Append(JsonTekst(pubEmailTo[i]));
            }
            json.Append("],\"subject\":").Append(JsonTekst(pubEmailSubject));
            // Only one body field is sent: html_body when pubEmailHTML is set, text_body
            // otherwise.
            json.Append(pubEmailHTML ? ",\"html_body\":" : ",\"text_body\":").Append(JsonTekst(pubEmailBody));
            json.Append("}");

            try
            {
                using (WebClient client = new WebClient())
                {
                    // UTF-8 here makes UploadString send characters that JsonTekst copies
                    // unescaped, such as accented letters, as UTF-8 bytes.
                    client.Encoding = Encoding.UTF8;
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    client.Headers[HttpRequestHeader.Accept] = "application/json";
                    string antwoord = client.UploadString(pubApiUrl, "POST", json.ToString());

                    // The reply is searched with regular expressions rather than parsed as JSON,
                    // and the first match of each key counts. Example: with two recipients, a
                    // reply holding "succeeded": 2 and "failed": 0 gives true, while "succeeded":
                    // 1 gives false.
                    Match geslaagd = Regex.Match(antwoord, "\"succeeded\"\\s*:\\s*(\\d+)");
                    Match mislukt = Regex.Match(antwoord, "\"failed\"\\s*:\\s*(\\d+)");
                    // A missing failed count is treated as zero, but a missing succeeded count
                    // means failure.
                    if (geslaagd.Success && Convert.ToInt32(geslaagd.Groups[1].Value) == pubEmailTo.Count
                        && (!mislukt.Success || mislukt.Groups[1].Value == "0"))
                    {
                        return true;
                    }
                    // When the API does not accept every recipient, the whole reply text becomes
                    // the error message.
                    pubFoutmelding = antwoord;
                }
            }
            catch (WebException E)
            {
                // Only WebException is caught, so connection and HTTP status errors become its
                // message and a false result.
                pubFoutmelding = E.Message;
            }
            return false;
        }

        private static string JsonTekst(string waarde)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in waarde ?? "")
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            return sb.Append("\"").ToString();
        }
    }
}
