/*
 * Loops its media by rewinding to the start whenever playback ends, and writes trace lines to the
 * console. It detaches both handlers when unloaded.
 */
using System;
using System.Windows;

namespace MediaScene.Lite.Views
{
    /// <summary>
    /// Logique d'interaction pour MyMediaElement.xaml
    /// </summary>
    public partial class MyMediaElement
    {
        public MyMediaElement()
        {
            InitializeComponent();
            MediaEnded += OnMediaEnded;
            Unloaded += OnUnloaded;
            Console.WriteLine("mymediaelement");
        }

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            Console.WriteLine("unloaded");
            MediaEnded -= OnMediaEnded;
            Unloaded -= OnUnloaded;
        }

        private void OnMediaEnded(object sender, RoutedEventArgs routedEventArgs)
        {
            Console.WriteLine("OnMediaEnded");
            // Setting Position to zero moves the playhead back to the start of the media.
            Position = TimeSpan.FromMilliseconds(0);
        }
    }
}
