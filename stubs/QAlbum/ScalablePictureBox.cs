using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace QAlbum
{
    public class ScalablePictureBox : UserControl
    {
    }
}
