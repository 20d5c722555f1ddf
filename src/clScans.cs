/*
 * Reconciles scan files in c:\myfiles with the branch's Scans table and the FTP server. It marks
 * uploads as checked when the server copy matches the local size, and uploads files the server
 * does not report.
 */
using System;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using ZendatixUtil;

namespace BeterSysUtil
{
    public static class clScans
    {
        ///<summary>
        /// Controleert Scans waarbij in de tabel upload false staat of die niet op de server staan, terwijl in de tabel staat dat de upload geslaagd is
        /// </summary>
        public static async Task<bool> ControleerUploads()
        {
            string[] bestanden = Directory.GetFiles(@"c:\myfiles");
            for (int i = 0; i <= bestanden.GetUpperBound(0); i++)
            {
                FileInfo fiBestand = new FileInfo(bestanden[i]);
                if (fiBestand.Name.Substring(0,4).ToLower() == "scan")
                {
                    DataTable dtScan = DataTabellen.dtAlgemeen("Select * from BS" + ZendatixUtil.Program.VestigingString + "Scans where ScanBestand = '" + fiBestand.Name.Replace("'", "''") + "';");
                    if (dtScan.Rows.Count > 0)
                    {
                        if(dtScan.Rows[0]["ScanUploadChecked"].ToString() == "0")
                        {

                            int FTPSize = ZendatixFTP.FTPFileSize(ZendatixUtil.Program.FTPServer + "uploads.example/public_html/" + ZendatixUtil.Program.VestigingString + "/scans/" + fiBestand.Name, Program.ftpUserID, Program.ftpPassword);
                            if (FTPSize > 0)
                            {
                                if (FTPSize == fiBestand.Length)
                                {
                                    await Formulieren.RunSQLAsync("update BS" + ZendatixUtil.Program.VestigingString + "Scans set ScanUploadChecked = true, ScanComputer ='" + Environment.MachineName + "', ScanUploadDatum = " + ZendatixMySql.MaakMySqlDatumTijd(DateTime.Now) + " where ScanBestand = '" + fiBestand.Name.Replace("'", "''") + "'", true);
                                }
                            }
                            else
                            {
                                Formulieren.FTPUpload(bestanden[i], Program.Vestiging);
                            }
                        }

                    }

                }
            }
            return true;
        }

    }
}
