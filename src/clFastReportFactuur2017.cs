/*
 * Builds a sample invoice with the shared invoice class and shows its errors when building fails.
 */
namespace BeterSysUtil
{
    public class clFastReportFactuur2017
    {
        public static void TestFactuur()
        {
            ScriptaUtil.clFastReportFactuur2017 cFR = new ScriptaUtil.clFastReportFactuur2017();
            if (!cFR.MaakFactuur())
            {
                cFR.ToonErrors();
            }
        }
    }
}
