using System;

namespace ZendatixUtil
{
    /// <summary>
    /// Twin of ScriptaUtil.Computer: hands on to it.
    /// </summary>
    public static class Computer
    {
        public static string VersieNummer()
        {
            return ScriptaUtil.Computer.VersieNummer();
        }
    }
}
