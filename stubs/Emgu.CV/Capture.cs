// Stand-in for Emgu.CV's video capture (a video decoder, which can't be had here): opening a
// video fails plainly, and the callers catch and report that.
using System;
using System.Drawing;

namespace Emgu.CV
{
    public class Capture : IDisposable
    {
        public Capture(string fileName)
        {
            throw new NotSupportedException("No video decoder here to open " + fileName);
        }

        public int Width { get; }
        public int Height { get; }

        public double GetCaptureProperty(CvEnum.CAP_PROP property) => throw new NotSupportedException();
        public void SetCaptureProperty(CvEnum.CAP_PROP property, double value) => throw new NotSupportedException();
        public bool Grab() => throw new NotSupportedException();
        public Frame RetrieveBgrFrame() => throw new NotSupportedException();

        public void Dispose()
        {
        }
    }

    /// <summary>A decoded frame.</summary>
    public class Frame
    {
        public Bitmap ToBitmap() => throw new NotSupportedException();
    }
}

namespace Emgu.CV.CvEnum
{
    public enum CAP_PROP
    {
        CV_CAP_PROP_POS_FRAMES = 1,
        CV_CAP_PROP_FRAME_WIDTH = 3,
        CV_CAP_PROP_FRAME_HEIGHT = 4,
        CV_CAP_PROP_FRAME_COUNT = 7
    }
}
