using System;
using System.IO;
using PdfSharp.Fonts;

namespace PDFFactuur
{
    /// <summary>
    /// Font files for PDFsharp: every family is drawn in Arial from the Windows fonts folder, or, where that is
    /// missing (Linux), in DejaVu Sans (Debian package fonts-dejavu-core).
    /// </summary>
    public class PDFLettertypeResolver : IFontResolver
    {
        private static readonly string[] Mappen =
        {
            Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
            "/usr/share/fonts/truetype/dejavu"
        };

        // Per folder: regular, bold, italic, bold italic.
        private static readonly string[][] Bestanden =
        {
            new[] { "arial.ttf", "arialbd.ttf", "ariali.ttf", "arialbi.ttf" },
            new[] { "DejaVuSans.ttf", "DejaVuSans-Bold.ttf", "DejaVuSans-Oblique.ttf", "DejaVuSans-BoldOblique.ttf" }
        };

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            for (int m = 0; m < Mappen.Length; m++)
            {
                if (string.IsNullOrEmpty(Mappen[m]) || !File.Exists(Path.Combine(Mappen[m], Bestanden[m][0])))
                    continue;
                int gewenst = (bold ? 1 : 0) + (italic ? 2 : 0);
                // Try the wanted style first, then drop italic, then bold; what is dropped is simulated.
                foreach (int stijl in new[] { gewenst, gewenst & 1, gewenst & 2, 0 })
                {
                    string bestand = Path.Combine(Mappen[m], Bestanden[m][stijl]);
                    if (File.Exists(bestand))
                        return new FontResolverInfo(bestand, bold && (stijl & 1) == 0, italic && (stijl & 2) == 0);
                }
            }
            return null;
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(faceName);
        }
    }
}
