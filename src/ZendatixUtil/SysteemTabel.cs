using System;
using System.Threading.Tasks;

namespace ZendatixUtil
{
    /// <summary>
    /// Twin of ScriptaUtil.SysteemTabel: hands on to it.
    /// </summary>
    public static class SysteemTabel
    {
        public static Task<int> HaalSysteemTabelInt(int Vestiging, int Volgnummer, string Prefix = "BS", int Ophogen = 1)
        {
            return ScriptaUtil.SysteemTabel.HaalSysteemTabelInt(Vestiging, Volgnummer, Prefix, Ophogen);
        }
    }
}
