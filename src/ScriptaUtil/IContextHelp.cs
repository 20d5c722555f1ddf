using System;

namespace ScriptaUtil
{
    /// <summary>
    /// A screen that names its own help subject.
    /// </summary>
    public interface IContextHelp
    {
        string ContextHelpID { get; }
    }
}
