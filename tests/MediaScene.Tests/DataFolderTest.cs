/*
 * Base class for the tests. Each test instance picks a new temp folder path and points
 * ConfigManager.DataFolder and CacheManager at it in the constructor. Since xUnit builds and
 * disposes a test-class instance per test, Dispose deletes that folder recursively after every
 * test. Touch and WritePoi lay out the files that the tests then load.
 */
using System;
using System.IO;
using Dymbrary.Utils;
using MediaScene.Core.Utils;

namespace MediaScene.Tests
{
    /// <summary>A data folder of the test's own, where it writes the data that it loads.</summary>
    public abstract class DataFolderTest : IDisposable
    {
        /// <summary>
        /// The "N" GUID format gives 32 hex digits with no hyphens, so no two tests share a folder.
        /// </summary>
        protected readonly string Data = Path.Combine(Path.GetTempPath(), "mediascene-" + Guid.NewGuid().ToString("N")) + "/";

        protected DataFolderTest()
        {
            ConfigManager.DataFolder = Data;
            CacheManager.Initialize(Data);
        }

        public void Dispose()
        {
            Directory.Delete(Data, true);
        }

        protected static void Touch(string path)
        {
            // Parent folders are made first, so nested paths such as "Preview/a.png" work. The
            // file is written empty and replaces any existing one.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "");
        }

        protected static void WritePoi(string dir, string mediaType, params string[] files)
        {
            Directory.CreateDirectory(dir);
            // Every POI gets the same config (PosX 0.5, PosY 0.25, Size 20, Color #FF0000); only
            // the media type varies.
            File.WriteAllText(Path.Combine(dir, "config.xml"),
                "<Poi><PosX>0.5</PosX><PosY>0.25</PosY><Size>20</Size><Color>#FF0000</Color><MediaType>" + mediaType + "</MediaType></Poi>");
            foreach (var file in files)
                Touch(Path.Combine(dir, file));
        }
    }
}
