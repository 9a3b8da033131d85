// Stand-in for Dymbrary.Utils.CacheManager of the maker's library: both programs read and write
// their data in cache folders "cache1", "cache2", ... under the data folder; the newest is current.
using System.IO;
using System.Linq;

namespace Dymbrary.Utils
{
    public static class CacheManager
    {
        private const string Prefix = "cache";
        private static string _dataFolder;

        public static void Initialize(string dataFolder)
        {
            _dataFolder = dataFolder;
        }

        /// <summary>The newest cache folder, made on first use.</summary>
        public static string CurrentCache
        {
            get
            {
                var number = LastNumber();
                return number == 0 ? Create(1) : Path.Combine(_dataFolder, Prefix + number);
            }
        }

        /// <summary>Makes a newer, empty cache folder current.</summary>
        public static void SetNewCache()
        {
            Create(LastNumber() + 1);
        }

        private static int LastNumber()
        {
            if (!Directory.Exists(_dataFolder))
                return 0;
            return Directory.GetDirectories(_dataFolder, Prefix + "*")
                .Select(dir => int.TryParse(Path.GetFileName(dir).Substring(Prefix.Length), out var n) ? n : 0)
                .DefaultIfEmpty(0).Max();
        }

        private static string Create(int number)
        {
            return Directory.CreateDirectory(Path.Combine(_dataFolder, Prefix + number)).FullName;
        }
    }
}
