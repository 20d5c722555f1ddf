using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysUtil
{
    public static class ZoekGegevens
    {
    }
}
