using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysDataLayer.PatientAdres
{
    public class PatientAdres
    {
    }
}
