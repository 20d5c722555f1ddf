using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace PDFFactuur
{
    /// <summary>
    /// Shared pieces of the PDF invoices: fonts, word wrapping and printing a PDF file.
    /// </summary>
    public static class PDFHulp
    {
        private static readonly object Slot = new object();

        /// <summary>Installs the font resolver once, unless one is set already.</summary>
        public static void LettertypenInstellen()
        {
            lock (Slot)
            {
                if (GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FontResolver = new PDFLettertypeResolver();
            }
        }

        /// <summary>Draws text with its baseline at (x, y) in points from the top left, or ending at x + breedte when rechts.</summary>
        public static void Tekst(XGraphics gfx, string tekst, XFont font, double x, double y, bool rechts = false, double breedte = 0)
        {
            if (string.IsNullOrEmpty(tekst))
                return;
            if (rechts)
                x = x + breedte - gfx.MeasureString(tekst, font).Width;
            gfx.DrawString(tekst, font, XBrushes.Black, x, y, XStringFormats.BaseLineLeft);
        }

        /// <summary>Draws the image over the whole page, as its background.</summary>
        public static void Achtergrond(XGraphics gfx, PdfPage pagina, string plaatje)
        {
            using (XImage beeld = XImage.FromFile(plaatje))
                gfx.DrawImage(beeld, 0, 0, pagina.Width.Point, pagina.Height.Point);
        }

        /// <summary>Saves the document, making its folder first.</summary>
        public static void Bewaar(PdfDocument document, string bestand)
        {
            string map = Path.GetDirectoryName(bestand);
            if (!string.IsNullOrEmpty(map))
                Directory.CreateDirectory(map);
            document.Save(bestand);
        }

        /// <summary>Splits the text into lines that fit the width, on its own line breaks and between words.</summary>
        public static List<string> Regels(XGraphics gfx, string tekst, XFont font, double breedte)
        {
            List<string> regels = new List<string>();
            foreach (string alinea in (tekst ?? "").Replace("\r\n", "\n").Split('\n'))
            {
                string regel = "";
                foreach (string woord in alinea.Split(' '))
                {
                    string proef = regel.Length == 0 ? woord : regel + " " + woord;
                    if (regel.Length > 0 && gfx.MeasureString(proef, font).Width > breedte)
                    {
                        regels.Add(regel);
                        regel = woord;
                    }
                    else
                    {
                        regel = proef;
                    }
                }
                regels.Add(regel);
            }
            return regels;
        }

        /// <summary>
        /// Prints a PDF file: through CUPS (lp) on Linux, through the shell's print verb on Windows.
        /// An empty printer name means the default printer. Returns "" or the reason it failed.
        /// </summary>
        public static string Afdrukken(string bestand, string printer, int aantal)
        {
            if (!File.Exists(bestand))
                return "Bestand " + bestand + " bestaat niet";
            try
            {
                ProcessStartInfo psi;
                if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
                {
                    string argumenten = (string.IsNullOrEmpty(printer) ? "" : "-d \"" + printer + "\" ") + "-n " + Math.Max(1, aantal) + " \"" + bestand + "\"";
                    psi = new ProcessStartInfo("lp", argumenten) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true, CreateNoWindow = true };
                    using (Process lp = Process.Start(psi))
                    {
                        string fout = lp.StandardError.ReadToEnd();
                        lp.StandardOutput.ReadToEnd();
                        lp.WaitForExit();
                        return lp.ExitCode == 0 ? "" : "Afdrukken via lp mislukt: " + fout.Trim();
                    }
                }
                for (int i = 0; i < Math.Max(1, aantal); i++)
                {
                    psi = new ProcessStartInfo(bestand) { UseShellExecute = true, CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden };
                    if (string.IsNullOrEmpty(printer))
                    {
                        psi.Verb = "print";
                    }
                    else
                    {
                        psi.Verb = "printto";
                        psi.Arguments = "\"" + printer + "\"";
                    }
                    Process.Start(psi);
                }
                return "";
            }
            catch (Exception ex)
            {
                return "Afdrukken van " + bestand + " mislukt: " + ex.Message;
            }
        }

        /// <summary>Opens the file in the program the system has for it. Returns "" or the reason it failed.</summary>
        public static string Tonen(string bestand)
        {
            try
            {
                Process.Start(new ProcessStartInfo(bestand) { UseShellExecute = true });
                return "";
            }
            catch (Exception ex)
            {
                return "Tonen van " + bestand + " mislukt: " + ex.Message;
            }
        }
    }
}
