/*
 * Declares the Soap class with a static, parameterless TestCertificaat method that returns
 * nothing.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Ionic.Zip;
using System.Web.Services;
using System.Web.Services.Protocols;
using ZendatixUtil;

namespace BeterSysUtil
{
    class Soap
    {
       public static void  TestCertificaat()
        {
        }
    }
}
