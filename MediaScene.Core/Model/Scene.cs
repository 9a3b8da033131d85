/*
 * Builds a scene, from either a folder on disk or a folder entry in a zip archive. A scene has a
 * name, a background file and at most limitPoiPerScene points of interest, taken from its
 * subfolders in listing order. Each subfolder becomes a PointOfInterest, and points whose
 * MediaPaths is null are left out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Ionic.Zip;

namespace MediaScene.Core.Model
{
    public class Scene
    {
        public string Name { get; set; }
        public List<PointOfInterest> PointsOfInterest { get; set; }
        public string BackgroundPath { get; set; }

        /// <summary>
        /// When the folder has no subfolders, every property stays null, PointsOfInterest included.
        /// </summary>
        public Scene(string sceneFolder, int limitPoiPerScene)
        {
            if (Directory.GetDirectories(sceneFolder + "\\").Any())
            {

                PointsOfInterest = new List<PointOfInterest>();

                Name = Path.GetFileName(sceneFolder);

                // The disk background may be an image or a video, and the first match in listing
                // order wins. No match leaves BackgroundPath null.
                string background = Directory.GetFiles(sceneFolder).FirstOrDefault(file => file.ToLower().EndsWith("png") || file.ToLower().EndsWith("jpg") || file.ToLower().EndsWith("jpeg") || file.ToLower().EndsWith("bmp") || file.ToLower().EndsWith("mp4") || file.ToLower().EndsWith("avi") || file.ToLower().EndsWith("mpeg") || file.ToLower().EndsWith("mov") || file.ToLower().EndsWith("wmv"));

                if (background != null)
                    BackgroundPath = background;

                // The cap applies before invalid points are dropped. With 8 subfolders and a limit
                // of 5, only the first 5 are tried, and a skipped one is not replaced.
                var allPoi = Directory.GetDirectories(sceneFolder + "\\").Take(limitPoiPerScene);

                foreach (string poi in allPoi)
                {
                    var currentPOI = new PointOfInterest(poi);
                    if (currentPOI.MediaPaths != null)
                        PointsOfInterest.Add(currentPOI);
                }
            }
        }

        /// <summary>
        /// currentScene is a folder entry such as "Root/Scene/", so Length - 2 picks "Scene".
        /// </summary>
        public Scene(ZipEntry currentScene, ICollection<ZipEntry> zipEntries, int limitPoiPerScene)
        {
            string[] fileNameSplit = currentScene.FileName.Split('/');
            PointsOfInterest = new List<PointOfInterest>();

            Name = fileNameSplit[fileNameSplit.Length-2];

            // The background must be an image entry directly in the scene folder, such as
            // "Root/Scene/bg.png", which has three parts. With none, FirstOrDefault yields null
            // and reading FileName throws.
            BackgroundPath = zipEntries.FirstOrDefault(entry =>
            {
                var splittedEntry = entry.FileName.Split('/');
                if (splittedEntry.Length == 3 && entry.FileName.StartsWith(currentScene.FileName))
                {
                    return splittedEntry[splittedEntry.Length - 1].ToLower().EndsWith("png") || splittedEntry[splittedEntry.Length - 1].ToLower().EndsWith("jpg") || splittedEntry[splittedEntry.Length - 1].ToLower().EndsWith("jpeg") || splittedEntry[splittedEntry.Length - 1].ToLower().EndsWith("bmp");
                }
                else
                    return false;
            }).FileName;

            // POI folders are found only as explicit directory entries of the form
            // "Root/Scene/Poi/".
            var allPoi = zipEntries.Where(
                    (entry, i) =>
                    {
                        var splittedEntry = entry.FileName.Split('/');
                        if (splittedEntry.Length == 4 && splittedEntry[splittedEntry.Length - 1] == "" && entry.FileName.StartsWith(currentScene.FileName))
                        {
                            return true;
                        }
                        return false;
                    }).Take(limitPoiPerScene);

            foreach (var currentEntry in allPoi)
            {
                var currentPOI = new PointOfInterest(currentEntry, zipEntries);
                // The archive constructor always creates MediaPaths, so every point built here is
                // added.
                if (currentPOI.MediaPaths != null)
                    PointsOfInterest.Add(currentPOI);
            }
        }
    }
}
