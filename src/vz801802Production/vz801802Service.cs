using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BeterSysUtil.vz801802Production
{
    public partial class vz801802Service : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
    }
}
