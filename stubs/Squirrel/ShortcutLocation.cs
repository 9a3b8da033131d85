// Stand-in for squirrel.windows' ShortcutLocation (the installer and updater is not to be had).
using System;

namespace Squirrel
{
    [Flags]
    public enum ShortcutLocation
    {
        StartMenu = 1,
        Desktop = 2,
        Startup = 4,
        AppRoot = 8
    }
}
