using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace ScriptaUtil
{
    public static class clAsync
    {
        /// <summary>
        /// Lets a task run without awaiting it; an exception it ends with is traced, so it is
        /// observed instead of lost.
        /// </summary>
        public static void FireAndForget(Task taak)
        {
            if (taak == null)
            {
                return;
            }
            taak.ContinueWith(t => Trace.WriteLine("Taak mislukt: " + t.Exception.GetBaseException().Message),
                TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
