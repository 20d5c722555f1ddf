// Stand-in for FastReport, outside code that isn't served: the report objects the code uses, holding their properties.
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace FastReport
{
    public class Base
    {
        public string Name { get; set; } = "";
    }

    /// <summary>
    /// Holds only these three bands, whereas a FastReport page also holds data, group and other
    /// bands.
    /// </summary>
    public class ReportPage : Base
    {
        public PageHeaderBand PageHeader { get; set; }
        public ReportTitleBand ReportTitle { get; set; }
        public PageFooterBand PageFooter { get; set; }
    }

    public class ReportComponentBase : Base
    {
        public RectangleF Bounds { get; set; }
        public Border Border { get; } = new Border();

        public float Height
        {
            get { return Bounds.Height; }
            set { Bounds = new RectangleF(Bounds.X, Bounds.Y, Bounds.Width, value); }
        }
    }

    [Flags]
    public enum BorderLines
    {
        None = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8,
        All = 15
    }

    public class Border
    {
        public BorderLines Lines { get; set; } = BorderLines.None;
    }

    public class ReportComponentCollection : Collection<ReportComponentBase>
    {
    }

    public class BandBase : ReportComponentBase
    {
        public ReportComponentCollection Objects { get; } = new ReportComponentCollection();
    }

    public class PageHeaderBand : BandBase
    {
    }

    public class ReportTitleBand : BandBase
    {
    }

    public class PageFooterBand : BandBase
    {
    }

    public class TextObject : ReportComponentBase
    {
        public string Text { get; set; } = "";
    }

    public class PictureObject : ReportComponentBase
    {
        public string ImageLocation { get; set; } = "";
    }
}

namespace FastReport.Utils
{
    public static class Units
    {
        /// <summary>Report units (screen pixels at 96 dpi) in one centimetre.</summary>
        public const float Centimeters = 37.8f;
    }
}
