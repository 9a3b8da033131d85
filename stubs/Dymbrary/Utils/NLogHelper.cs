// Stand-in for Dymbrary.Utils.NLogHelper of the maker's library: logs to a file beside the program.
using NLog;
using NLog.Config;
using NLog.Targets;

namespace Dymbrary.Utils
{
    public static class NLogHelper
    {
        public static void SetDefaultConfig()
        {
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(new FileTarget("file") { FileName = "${basedir}/logs/${processname}.log" });
            LogManager.Configuration = config;
        }
    }
}
