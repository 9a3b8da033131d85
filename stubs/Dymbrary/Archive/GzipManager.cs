// Stand-in for Dymbrary.Archive.GzipManager of the maker's library: hands on to DotNetZip.
using Ionic.Zip;

namespace Dymbrary.Archive
{
    public static class GzipManager
    {
        public static void ExtractZipFile(string zipFile, string destinationFolder, string password)
        {
            using (var zip = ZipFile.Read(zipFile))
            {
                zip.Password = password;
                zip.ExtractAll(destinationFolder, ExtractExistingFileAction.OverwriteSilently);
            }
        }
    }
}
