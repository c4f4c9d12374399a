using LanleVel.Log;
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace SoltaRix.Controls
{
    /// <summary>
    /// Plays an animated gif (a file path or pack uri) in a loop.
    /// </summary>
    public class GifImage : ContentControl
    {
        #region member

        private readonly Image frameImage = new Image();

        private string source;

        #endregion

        #region property

        /// <summary>
        /// The gif to play.
        /// </summary>
        public string Source
        {
            get { return source; }
            set
            {
                source = value;
                Play();
            }
        }

        /// <summary>
        /// How the frames fill the control.
        /// </summary>
        public Stretch Stretch
        {
            get { return frameImage.Stretch; }
            set { frameImage.Stretch = value; }
        }

        #endregion

        #region method

        public GifImage()
        {
            Content = frameImage;
        }

        /// <summary>
        /// Decodes the frames of the gif and shows them one after the other with their delays.
        /// </summary>
        private void Play()
        {
            frameImage.BeginAnimation(Image.SourceProperty, null);
            frameImage.Source = null;
            if (string.IsNullOrEmpty(source))
                return;
            try
            {
                GifBitmapDecoder decoder = new GifBitmapDecoder(new Uri(source, UriKind.RelativeOrAbsolute), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                ObjectAnimationUsingKeyFrames animation = new ObjectAnimationUsingKeyFrames() { RepeatBehavior = RepeatBehavior.Forever };
                TimeSpan time = TimeSpan.Zero;
                foreach (BitmapFrame frame in decoder.Frames)
                {
                    animation.KeyFrames.Add(new DiscreteObjectKeyFrame(frame, KeyTime.FromTimeSpan(time)));
                    time += GetFrameDelay(frame);
                }
                animation.Duration = time;
                frameImage.Source = decoder.Frames[0];
                if (decoder.Frames.Count > 1)
                    frameImage.BeginAnimation(Image.SourceProperty, animation);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// The frame's delay (gif metadata, in hundredths of a second), 100 ms when it has none.
        /// </summary>
        private static TimeSpan GetFrameDelay(BitmapFrame frame)
        {
            BitmapMetadata metadata = frame.Metadata as BitmapMetadata;
            if (metadata != null && metadata.ContainsQuery("/grctlext/Delay"))
            {
                object delay = metadata.GetQuery("/grctlext/Delay");
                if (delay is ushort && (ushort)delay > 0)
                    return TimeSpan.FromMilliseconds((ushort)delay * 10);
            }
            return TimeSpan.FromMilliseconds(100);
        }

        #endregion
    }
}
