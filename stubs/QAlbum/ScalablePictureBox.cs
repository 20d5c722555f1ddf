// Stand-in for QAlbum.ScalablePictureBox, outside code that isn't served: a control holding a PictureBox
// that scales its image to the control.
using System.Windows.Forms;

namespace QAlbum
{
    public class ScalablePictureBox : UserControl
    {
        public ScalablePictureBox()
        {
            PictureBox = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
            Controls.Add(PictureBox);
        }

        public PictureBox PictureBox { get; }
    }
}
