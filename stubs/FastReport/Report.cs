// Stand-in for FastReport, outside code that isn't served. Called members only: a report holds its pages,
// bands and objects; no renderer. The report definition (FRX text) is read for its pages, bands and objects.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;

namespace FastReport
{
    public class Report : Component, ISupportInitialize
    {
        private string reportResourceString = "";

        public List<ReportPage> Pages { get; } = new List<ReportPage>();

        /// <summary>How often Show was asked; the stand-in opens no preview.</summary>
        public int ShowCount { get; private set; }

        /// <summary>The report definition (FRX); setting it replaces the pages by those it describes.</summary>
        public string ReportResourceString
        {
            get { return reportResourceString; }
            set
            {
                reportResourceString = value ?? "";
                Pages.Clear();
                if (reportResourceString.Trim().Length == 0)
                    return;
                XElement root = XElement.Parse(reportResourceString.Trim().TrimStart('\uFEFF'));
                foreach (XElement xPage in root.Elements("ReportPage"))
                {
                    ReportPage page = new ReportPage { Name = (string)xPage.Attribute("Name") ?? "" };
                    foreach (XElement xBand in xPage.Elements())
                    {
                        BandBase band = null;
                        if (xBand.Name.LocalName == "PageHeaderBand")
                            band = page.PageHeader = new PageHeaderBand();
                        else if (xBand.Name.LocalName == "ReportTitleBand")
                            band = page.ReportTitle = new ReportTitleBand();
                        else if (xBand.Name.LocalName == "PageFooterBand")
                            band = page.PageFooter = new PageFooterBand();
                        // Bands of any other kind are skipped, as are objects other than text and
                        // picture objects, whereas FastReport loads every band and object of the
                        // definition.
                        if (band == null)
                            continue;
                        LeesMaten(band, xBand);
                        foreach (XElement xObject in xBand.Elements())
                        {
                            ReportComponentBase obj = null;
                            if (xObject.Name.LocalName == "TextObject")
                                obj = new TextObject { Text = (string)xObject.Attribute("Text") ?? "" };
                            else if (xObject.Name.LocalName == "PictureObject")
                                obj = new PictureObject { ImageLocation = (string)xObject.Attribute("ImageLocation") ?? "" };
                            if (obj == null)
                                continue;
                            LeesMaten(obj, xObject);
                            band.Objects.Add(obj);
                        }
                    }
                    Pages.Add(page);
                }
            }
        }

        private static void LeesMaten(ReportComponentBase obj, XElement x)
        {
            obj.Name = (string)x.Attribute("Name") ?? "";
            obj.Bounds = new System.Drawing.RectangleF(Maat(x, "Left"), Maat(x, "Top"), Maat(x, "Width"), Maat(x, "Height"));
        }

        private static float Maat(XElement x, string naam)
        {
            string waarde = (string)x.Attribute(naam);
            return waarde == null ? 0 : float.Parse(waarde, CultureInfo.InvariantCulture);
        }

        /// <summary>The page, band or object with this name, or null.</summary>
        public Base FindObject(string name)
        {
            foreach (ReportPage page in Pages)
            {
                if (page.Name == name)
                    return page;
                // Searches only the pages and these three bands with their objects, while
                // FastReport's FindObject looks through every object of the report.
                foreach (BandBase band in new BandBase[] { page.PageHeader, page.ReportTitle, page.PageFooter })
                {
                    if (band == null)
                        continue;
                    if (band.Name == name)
                        return band;
                    foreach (ReportComponentBase obj in band.Objects)
                        if (obj.Name == name)
                            return obj;
                }
            }
            return null;
        }

        /// <summary>
        /// Only counts the call, whereas FastReport prepares the report and opens a preview window.
        /// </summary>
        public void Show(bool modal = true)
        {
            ShowCount++;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
