// Stand-in for Dymbrary.Utils.AutoUpdaterUtils of the maker's library, over the Squirrel
// installer and updater, which is not to be had: the program is never installed by it.
using System;
using Squirrel;

namespace Dymbrary.Utils
{
    public static class AutoUpdaterUtils
    {
        public static bool IsInstalledWithSquirrel(string packageId, out string installPath)
        {
            installPath = null;
            return false;
        }

        public static void AutoUpdate(string packageId, string installPath, Action onUpdateFound, Action onUpdated, Action onFailed, ShortcutLocation shortcutLocation)
        {
            throw new NotSupportedException("No installer or updater here.");
        }
    }
}
