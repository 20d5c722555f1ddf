using System;
using System.Threading.Tasks;

namespace ZendatixUtil
{
    /// <summary>
    /// Twin of ScriptaUtil.clAsync: hands on to it.
    /// </summary>
    public static class clAsync
    {
        public static void FireAndForget(Task taak)
        {
            ScriptaUtil.clAsync.FireAndForget(taak);
        }
    }
}
