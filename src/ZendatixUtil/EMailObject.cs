using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ZendatixUtil
{
    public class EMailObject
    {
        public virtual string pubGeadresseerde { get; set; }
        public virtual async Task<bool> Bewaar() { return false; }
        public virtual async Task<bool> VerstuurSync(bool Interactief = true) { return false; }
        public virtual async Task<bool> Verstuur() { return false; }
    }
}
