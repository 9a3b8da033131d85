/*
 * Holds the result of a load: the scenes, an optional logo path and, for archive loads, the zip
 * entries.
 */
using System.Collections.Generic;

namespace MediaScene.Core.Model
{
    public class AppConfiguration
    {
        public List<Scene> Scenes { get; set; }
        public ICollection<Ionic.Zip.ZipEntry> ZipEntry { get; set; }
        public string LogoPath { get; set; }

        public AppConfiguration()
        {
            Scenes = new List<Scene>();
        }

    }
}
