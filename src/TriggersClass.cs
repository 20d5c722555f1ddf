/*
 * Provides a fixed database connection string through a private static helper method.
 */
using ZendatixUtil;

namespace BeterSysUtil
{
    public static class TriggersClass
    {
        static string ConnectStringRoot()
        {
            return @"server=203.0.113.20;uid=root;pwd=<password>;database=admin_betersys;";
             
        }
    }
}
