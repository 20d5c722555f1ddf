// Stand-in for the Acrobat ActiveX control AxAcroPDFLib.AxAcroPDF, outside code that isn't served.
// It renders no PDF: it holds the loaded file and shows its name.
using System.IO;
using System.Windows.Forms;

namespace AxAcroPDFLib
{
    public class AxAcroPDF : UserControl
    {
        private readonly Label lblBestand = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
        private string bestand = "";

        public AxAcroPDF()
        {
            Controls.Add(lblBestand);
        }

        /// <summary>The loaded PDF file.</summary>
        public string src
        {
            get { return bestand; }
            set { LoadFile(value); }
        }

        /// <summary>Loads the file; false when it does not exist.</summary>
        public bool LoadFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return false;
            bestand = fileName;
            lblBestand.Text = Path.GetFileName(fileName);
            return true;
        }
    }
}
