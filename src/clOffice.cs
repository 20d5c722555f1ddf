/*
 * Fetches a Word or Excel document by number from remote storage into a branch folder under
 * c:\myfiles\betersys. It returns the local path, or an empty string when the application check
 * fails or no file can be had. Before the download it registers the local path and the renamed
 * remote name in the shared pubLijstExterneBestanden list, where each local path is added only
 * once.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using BeterSysUtil;
using ZendatixUtil;

namespace BeterSysUtil
{
    public class clOffice
    {
        /// <summary>
        /// DocumentNummerNieuw lets the local copy and the registered remote name carry a different
        /// number from the file fetched: "12" with "40" fetches Word12.doc but saves Word40.doc.
        /// </summary>
        public static string DownloadOfficeDocument(string DocumentNummer, OfficeType DocumentType, string DocumentNummerNieuw = "")
        {
            string Foutmelding = "";
            string LocalName = "";
            string RemoteName = "";
            if (DocumentNummerNieuw == "")
            {
                DocumentNummerNieuw = DocumentNummer;
            }

            if (DocumentType == OfficeType.Word)
            {
                RemoteName = "Word" + DocumentNummer + ".doc";
                LocalName = @"c:\myfiles\betersys\" + ZendatixUtil.Program.VestigingString + @"\Word\Word" + DocumentNummerNieuw + ".doc";
                if (ZendatixUtils.WordInstalled( out Foutmelding) == false)
                {
                    ZendatixMessageBoxNew.Show(Foutmelding, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "", "n/a");
                    if (ZendatixUtil.Program.ZendatixMedewerker == false)
                    {
                        return "";
                    }
                    // Only reached for a Zendatix staff member, so an attached debugger stops here;
                    // the result is still an empty string.
                    Debugger.Break();
                    return "";
                }
            }
            else if (DocumentType == OfficeType.Excel)
            {
                RemoteName = "Excel" + DocumentNummer + ".xls";
                LocalName = @"c:\myfiles\betersys\" + ZendatixUtil.Program.VestigingString + @"\Excel\Excel" + DocumentNummerNieuw + ".xls";
                if (ZendatixUtils.ExcelInstalled( out Foutmelding) == false)
                {
                    ZendatixMessageBoxNew.Show(Foutmelding, "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "","n/a");
                    if (ZendatixUtil.Program.ZendatixMedewerker == false)
                    {
                        return "";
                    }
                    Debugger.Break();
                    return "";
                }
            }
            // Prefix and extension hold no digits, so only the number part changes, e.g.
            // Word12.doc becomes Word40.doc for the example above.
            string RemoteNameNieuw = RemoteName.Replace(DocumentNummer, DocumentNummerNieuw);
            
            // Registration happens before the download and regardless of its outcome.
            BewaarBestandInLijstExterneBestanden(LocalName, RemoteNameNieuw);
            
            FileInfo fiLocal = new FileInfo(LocalName);
            
            // A failed download still returns the path when an earlier local copy exists; only
            // when there is no file at all does the user get an error and an empty string.
            if (Formulieren.FTPDownload(LocalName, RemoteName) == false)
            {
                if (fiLocal.Exists)
                {
                    return LocalName;
                }
                else
                {
                    ZendatixMessageBoxNew.Show("Niet gelukt om bestand te downloaden", "", MessageBoxButtons.OK, MessageBoxIcon.None, true, "","n/a");
                    return "";
                }
            }

           
            return LocalName;
        }

        /// <summary>
        /// Looks up the local path with an exact, case-sensitive comparison and returns that
        /// entry's FileTimeLastChange. Otherwise it appends a new entry and returns the current
        /// time, so a repeated path never updates the stored remote name.
        /// </summary>
        public static DateTime BewaarBestandInLijstExterneBestanden(string OfficeLocal, string OfficeURLNieuw)
        {
            
            for (int i = 0; i < ZendatixUtil.Program.pubLijstExterneBestanden.Count; i++)
            {
                if (ZendatixUtil.Program.pubLijstExterneBestanden[i].FileNameLocal == OfficeLocal)
                {
                    return ZendatixUtil.Program.pubLijstExterneBestanden[i].FileTimeLastChange;
                }
            }
            FileExtern Extern = new FileExtern();
            Extern.FileNameLocal = OfficeLocal;
            Extern.FileNameRemote = OfficeURLNieuw;
            ZendatixUtil.Program.pubLijstExterneBestanden.Add(Extern);
            return DateTime.Now;
            
        }

        public enum OfficeType
        {
            Word,
            Excel
    }

       
    }
}
