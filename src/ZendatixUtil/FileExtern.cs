using System;

namespace ZendatixUtil
{
    /// <summary>
    /// A file fetched from the file server to this computer: its local and remote name and when it
    /// was last changed.
    /// </summary>
    public class FileExtern
    {
        public string FileNameLocal = "";
        public string FileNameRemote = "";
        public DateTime FileTimeLastChange = DateTime.Now;
    }
}
