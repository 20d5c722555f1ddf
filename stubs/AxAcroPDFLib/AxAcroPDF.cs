using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AxAcroPDFLib
{
    public class AxAcroPDF : AxHost
    {
    }
}
