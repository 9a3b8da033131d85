/*
 * Builds one point of interest from either a folder on disk or a folder inside a zip archive. Each
 * constructor reads an XML config for position and media type, then collects the media files of
 * that type that sit directly in the folder. The disk constructor scales PosX and PosY by the
 * primary screen size, while the archive constructor keeps them as read. Scene uses a null
 * MediaPaths to leave a point out, and only the disk constructor can leave it null. The two
 * preview helpers map a media path to its preview counterpart, one for disk paths and one for
 * archive entry names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Linq;
using Ionic.Zip;
using Point = System.Windows.Point;

namespace MediaScene.Core.Model
{
    #region Enum

    /// <summary>
    /// Video is the first member, so a MediaType that no config sets keeps the value Video.
    /// </summary>
    public enum EMediaType
    {
        Video,
        Image
    }

    #endregion
    public class PointOfInterest
    {
        #region Properties

        private Point _position;

        public string Name { get; set; }
        public string PathSource { get; set; }
        public EMediaType MediaType { get; set; }
        public List<string> MediaPaths { get; set; }
        public string Color { get; set; }
        public int Size { get; set; }

        public Point Position
        {
            get { return _position; }
            set { _position = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// poiFolder is expected without a trailing separator, because Name takes the last path
        /// segment and a trailing backslash would make it empty.
        /// </summary>
        public PointOfInterest(string poiFolder)
        {
            // PosX and PosY in config.xml are fractions of the primary screen. For example, PosX
            // 0.25 on a screen 1920 pixels wide gives X = 480.
            Rectangle resolution = Screen.PrimaryScreen.Bounds;
            int width = resolution.Width;
            int height = resolution.Height;

            _position = new Point();
            // The list includes config.xml itself. This is harmless, because the media filters
            // below match on extension.
            string[] files = Directory.GetFiles(poiFolder + "\\");

            Name = Path.GetFileName(poiFolder);
            PathSource = poiFolder;

            // When config.xml exists, files holds at least that file, so in effect this branch
            // runs only when config.xml is present. Otherwise MediaPaths stays null.
            if (File.Exists(poiFolder + "\\config.xml") && files.Any())
            {
                // The settings are searched anywhere under the Poi elements, and the first match
                // of each name wins.
                IEnumerable<XElement> settings = XDocument.Load(poiFolder + "\\config.xml").Descendants("Poi");

                if (settings.Any() && !Equals(settings, XElement.EmptySequence))
                {
                    if (settings.Descendants("PosX").Any() && !Equals(settings.Descendants("PosX"), XElement.EmptySequence))
                    {
                            // InvariantCulture makes "0.5" parse the same on any system locale.
                            _position.X = double.Parse(settings.Descendants("PosX").FirstOrDefault().Value, CultureInfo.InvariantCulture) * width;
                    }

                    if (settings.Descendants("PosY").Any() && !Equals(settings.Descendants("PosY"), XElement.EmptySequence))
                    {
                            _position.Y = double.Parse(settings.Descendants("PosY").FirstOrDefault().Value, CultureInfo.InvariantCulture) * height;
                    }

                    if (settings.Descendants("Size").Any() && !Equals(settings.Descendants("Size"), XElement.EmptySequence))
                    {
                        // Size is parsed with the current culture, so a non-integer value throws a
                        // FormatException out of the constructor.
                        Size = int.Parse(settings.Descendants("Size").FirstOrDefault().Value);
                    }

                    if (settings.Descendants("Color").Any() && !Equals(settings.Descendants("Color"), XElement.EmptySequence))
                    {
                        Color = settings.Descendants("Color").FirstOrDefault().Value;
                    }

                    if (settings.Descendants("MediaType").Any() && !Equals(settings.Descendants("MediaType"), XElement.EmptySequence))
                    {
                        // A MediaType element with unknown text falls to Image, while a missing
                        // element leaves the default Video.
                        switch (settings.Descendants("MediaType").FirstOrDefault().Value)
                        {
                            case "Image":
                                MediaType = EMediaType.Image;
                                break;
                            case "Video":
                                MediaType = EMediaType.Video;
                                break;
                            default:
                                MediaType = EMediaType.Image;
                                break;
                        }
                    }
                }

                // This is the only place the disk constructor creates MediaPaths.
                MediaPaths = new List<string>();
                if (MediaType == EMediaType.Image)
                {

                    // The match is a suffix test on the lowercased full path, so "A.PNG"
                    // qualifies. Files are kept in the order Directory.GetFiles returns them.
                    foreach (string file in files.Where(file => file.ToLower().EndsWith("png") || file.ToLower().EndsWith("jpg") || file.ToLower().EndsWith("jpeg") || file.ToLower().EndsWith("bmp")))
                    {
                        MediaPaths.Add(file);
                    }
                }
                else
                {
                    foreach (string file in files.Where(file => file.ToLower().EndsWith("avi") || file.ToLower().EndsWith("mp4") || file.ToLower().EndsWith("mov") || file.ToLower().EndsWith("wmv") || file.ToLower().EndsWith("mpeg")))
                    {
                        MediaPaths.Add(file);
                    }
                }
            }
        }

        /// <summary>
        /// poiEntry is a folder entry such as "Root/Scene/Poi/". Its split gives four parts ending
        /// in an empty string, so Length - 2 picks "Poi".
        /// </summary>
        public PointOfInterest(ZipEntry poiEntry, ICollection<ZipEntry> zipEntries)
        {
            string[] splittedName = poiEntry.FileName.Split('/');
            Name = splittedName[splittedName.Length - 2];

            PathSource = poiEntry.FileName;
            MediaPaths = new List<string>();

            // The first .xml entry directly in the POI folder is taken as its config, whatever its name.
            var configEntry = zipEntries.FirstOrDefault(zipEntry => zipEntry.FileName.StartsWith(poiEntry.FileName) && zipEntry.FileName.Split('/').Length == 4 && zipEntry.FileName.ToLower().EndsWith("xml"));
            if (configEntry != null)
            {
                using (var stream = configEntry.OpenReader())
                {
                    // Unlike the disk constructor, this reads the direct children of whatever root
                    // element the file has.
                    IEnumerable<XElement> settings = XElement.Load(stream).Elements();

                    if (settings.Any() && !Equals(settings, XElement.EmptySequence))
                    {
                            // PosX, PosY and MediaType must each be a direct child. FirstOrDefault
                            // returns null for a missing one, and reading Value then throws. The
                            // positions are stored unscaled here.
                            _position.X = double.Parse(settings.FirstOrDefault(setting => setting.Name == "PosX").Value, CultureInfo.InvariantCulture);
                            _position.Y = double.Parse(settings.FirstOrDefault(setting => setting.Name == "PosY").Value, CultureInfo.InvariantCulture);

                        switch (settings.FirstOrDefault(setting => setting.Name == "MediaType").Value)
                        {
                            case "Image":
                                MediaType = EMediaType.Image;
                                break;
                            case "Video":
                                MediaType = EMediaType.Video;
                                break;
                            default:
                                MediaType = EMediaType.Image;
                                break;
                        }
                    }
                }
            }

            // Four split parts keep only files directly in the POI folder.
            // "Root/Scene/Poi/clip.mp4" passes, while "Root/Scene/Poi/preview/clip.mp4" has five
            // parts and is skipped. The lambda reads MediaType while the foreach runs, after the
            // config above has set it.
            foreach (var entry in zipEntries.Where(entry => entry.FileName.StartsWith(poiEntry.FileName)).Where(
                zipEntry =>
                {
                    if (MediaType == EMediaType.Video)
                        return zipEntry.FileName.Split('/').Length == 4 &&
                               (zipEntry.FileName.ToLower().EndsWith("avi") ||
                                zipEntry.FileName.ToLower().EndsWith("mp4") ||
                                zipEntry.FileName.ToLower().EndsWith("mov") ||
                                zipEntry.FileName.ToLower().EndsWith("wmv") ||
                                zipEntry.FileName.ToLower().EndsWith("mpeg"));
                    else
                        return MediaType == EMediaType.Image &&
                               zipEntry.FileName.Split('/').Length == 4 &&
                               (zipEntry.FileName.ToLower().EndsWith("jpg") ||
                                zipEntry.FileName.ToLower().EndsWith("jpeg") ||
                                zipEntry.FileName.ToLower().EndsWith("png") ||
                                zipEntry.FileName.ToLower().EndsWith("bmp"));
                }))
            {
                MediaPaths.Add(entry.FileName);
            }
        }
        #endregion
        
        /// <summary>
        /// Looks in the "Preview" folder beside the media file and matches on the file name without
        /// extension. "...\Poi\clip.mp4" can therefore yield "...\Poi\Preview\clip.jpg". The result
        /// is null when nothing matches, and Directory.GetFiles throws if the folder does not
        /// exist.
        /// </summary>
        public string GetPreviewFile(string media)
        {
            return Directory.GetFiles(Path.GetDirectoryName(media) + "\\Preview").FirstOrDefault(file => Path.GetFileNameWithoutExtension(media) == Path.GetFileNameWithoutExtension(file));
        }

        /// <summary>
        /// Inserts "preview/" before the last segment and keeps the file name with its extension.
        /// "Root/Scene/Poi/clip.mp4" becomes "Root/Scene/Poi/preview/clip.mp4". The path is built
        /// without checking that the entry exists.
        /// </summary>
        public string GetPreviewEncryptedFile(string media)
        {
            var mediaSplit = media.Split('/');
            string newFilePath = "";
            for (int i = 0; i < mediaSplit.Length - 1; i++)
                newFilePath += mediaSplit[i] + "/";
            newFilePath += "preview/" + mediaSplit[mediaSplit.Length - 1];
            return newFilePath;
        }
    }
}
