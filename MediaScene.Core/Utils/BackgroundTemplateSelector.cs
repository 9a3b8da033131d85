/*
 * Chooses a WPF data template for a bound item by the extension at the end of its string form,
 * picking among three templates set through the properties before selection runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MediaScene.Core.Utils
{
    public class BackgroundTemplateSelector : DataTemplateSelector
    {
        private DataTemplate _videoTemplate;
        private DataTemplate _imageTemplate;
        private DataTemplate _defaultTemplate;

        /// <summary>
        /// A template left unset is null, so SelectTemplate returns null for any case that uses it.
        /// </summary>
        public DataTemplate VideoTemplate { get => _videoTemplate; set => _videoTemplate = value; }
        public DataTemplate ImageTemplate { get => _imageTemplate; set => _imageTemplate = value; }
        public DataTemplate DefaultTemplate { get => _defaultTemplate; set => _defaultTemplate = value; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Only a null item gets DefaultTemplate.
            if (item == null)
            {
                return DefaultTemplate;
            }

            if(item != null)
            {
                // ToLower makes the match case-insensitive, so "Photo.JPG" matches ".jpg".
                if(item.ToString().ToLower().EndsWith(".jpg") ||
                    item.ToString().ToLower().EndsWith(".png") ||
                    item.ToString().ToLower().EndsWith(".jpeg") ||
                    item.ToString().ToLower().EndsWith(".bmp"))
                {
                    return ImageTemplate;
                }
            }

            if (item != null)
            {
                if (item.ToString().ToLower().EndsWith(".mpeg") ||
                    item.ToString().ToLower().EndsWith(".avi") ||
                    item.ToString().ToLower().EndsWith(".mp4") ||
                    item.ToString().ToLower().EndsWith(".mov") ||
                    item.ToString().ToLower().EndsWith(".wmv"))
                {
                    return VideoTemplate;
                }
            }
            // A non-null item matching neither list, such as "notes.txt", gets ImageTemplate, not
            // DefaultTemplate.
            return ImageTemplate;
        }
    }
}
