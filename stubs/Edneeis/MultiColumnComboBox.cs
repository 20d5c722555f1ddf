using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Edneeis.Controls
{
    public class MultiColumnComboBox : ComboBox
    {
    }
}
