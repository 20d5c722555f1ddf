using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.KasTellingGrootboek
{
    public class KasTellingGrootboek
    {
    }
}
