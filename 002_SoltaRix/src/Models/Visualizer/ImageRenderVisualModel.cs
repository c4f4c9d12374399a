/*
 * Renders the preview through a WPF ImageSource and keeps every view transform (rotation, X/Y
 * mirror scales, zoom, offsets) in bindable properties instead of sending it to a device. The
 * devKey parameters of the overrides are ignored, since the state belongs to this model alone.
 * Requests to the view, such as resetting the location or signalling an offset change, are raised
 * as flag properties (IsResetLocation, IsOffsetChanged) for bound UI to act on.
 * GetCurrentAngleByKey reads the stored scale and rotation pair back into a P4WRateEnum option.
 * Clearing the flags is left to code that watches them.
 */
using SoltaRix.Enums.VP;
using SoltaRix.ViewModels.VideoManager;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SoltaRix.Models.Visualizer
{
    public class ImageRenderVisualModel : VisualizerModel
    {
        public ImageRenderVisualModel(string uid):base(uid){ }

        /// <summary>
        /// Always true for this renderer, with no check of any state.
        /// </summary>
        public override bool IsDeviceTransform
        {
            get{ return true;}
        }



        /// <summary>
        /// Upper bound that SoftZoom clamps Scale to; its setter raises a change on every set.
        /// </summary>
        private double maxScale = 10;
        public override double MaxScale
        {
            get{ return maxScale; }
            set{maxScale = value;RaisePropertyChanged("MaxScale");}
        }

        private double minScale = 1;
        /// <summary>
        /// Unlike MaxScale, this raises a change only when the value really changes.
        /// </summary>
        public override double MinScale
        {
            get { return minScale; }
            set 
            {
                if (minScale != value)
                {
                    minScale = value;
                    RaisePropertyChanged("MinScale");
                }                
            }
        }

        private double mOffsetX;
        /// <summary>
        /// Added to PreviewImageRect.Left by GetVideoRect.
        /// </summary>
        public double MOffsetX
        {
            get { return mOffsetX; }
            set { mOffsetX = value; RaisePropertyChanged("MOffsetX"); }
        }

        private double mOffsetY;
        public double MOffsetY
        {
            get { return mOffsetY; }
            set { mOffsetY = value; RaisePropertyChanged("MOffsetY"); }
        }

        private bool isDeviceTransform;
        

        private System.Drawing.Rectangle previewImageRect;
        /// <summary>
        /// Base rectangle that GetVideoRect shifts by MOffsetX and MOffsetY before returning it.
        /// </summary>
        public System.Drawing.Rectangle PreviewImageRect
        {
            get { return previewImageRect; }
            set { previewImageRect = value; RaisePropertyChanged("PreviewImageRect"); }
        }

        private double deltaOffsetX;
        /// <summary>
        /// OffsetView stores this when called as non-main and hands it back to the main caller.
        /// </summary>
        public double DeltaOffsetX
        {
            get { return deltaOffsetX; }
            set
            {
                deltaOffsetX = value;
                RaisePropertyChanged("DeltaOffsetX");
            }
        }

        private double deltaOffsetY;
        public double DeltaOffsetY
        {
            get { return deltaOffsetY; }
            set
            {
                deltaOffsetY = value;
                RaisePropertyChanged("DeltaOffsetY");
            }
        }

        private bool isOffsetChanged;
        /// <summary>
        /// OffsetView sets this to true on each non-main call, and nothing in this class sets it
        /// back to false.
        /// </summary>
        public bool IsOffsetChanged
        {
            get { return isOffsetChanged; }
            set
            {
                isOffsetChanged = value;
                RaisePropertyChanged("IsOffsetChanged");
            }
        }

        private bool isResetLocation;
        public override bool IsResetLocation
        {
            get { return isResetLocation; }
            // Setting true also clears IsOneToOne before the change is raised, so a reset leaves
            // 1:1 mode; setting false leaves IsOneToOne as it was.
            set
            {
                isResetLocation = value;
                if (value)
                {
                    IsOneToOne = false;
                }
                 RaisePropertyChanged("IsResetLocation");
            }
        }

        private bool isOrignal;
        public override bool IsOrignal
        {
            get { return isOrignal; }
            set { isOrignal = value; RaisePropertyChanged("IsOrignal"); }
        }

        /// <summary>
        /// Both scales are reset to 1 first, so a pending mirror or flip is cleared and
        /// GetCurrentAngleByKey takes its rotation branch; the angle is stored as passed, with no
        /// normalising.
        /// </summary>
        public override void SetAngle(int devKey, int angle)
        {
            VideoScaleX = 1;
            VideoScaleY = 1;
            Rotate = angle; 
        }

        /// <summary>
        /// Mirror is stored as Y scale -1 with rotation 0 (upside down), the pair that
        /// GetCurrentAngleByKey reports as Flip; SetDeviceRate calls it for the Flip option (type 4).
        /// </summary>
        public override void Mirror(int devKey)
        {
            Rotate = 0;
            VideoScaleX = 1;
            VideoScaleY = -1;
        }

        /// <summary>
        /// Flip is stored as X scale -1 with rotation 0 (left to right), the pair that
        /// GetCurrentAngleByKey reports as Mirror; SetDeviceRate calls it for the Mirror option.
        /// </summary>
        public override void Flip(int devKey)
        {
            Rotate = 0;
            VideoScaleX = -1;
            VideoScaleY = 1;
        }

        /// <summary>
        /// Swaps in the new frame by replacing FrameSource, which bound images display.
        /// </summary>
        public override void RefreshView(ImageSource imageSource)
        {
            FrameSource = imageSource;
        }

        /// <summary>
        /// Restores rotation 0 with no mirror or flip, then requests a location reset, which also
        /// leaves 1:1 mode; Scale itself is not changed here.
        /// </summary>
        public override void ResetAllPTZ(int devKey)
        {
            VideoScaleX = 1;
            VideoScaleY = 1;
            Rotate = 0;
            IsResetLocation = true;

        }

        /// <summary>
        /// Type 2 zooms in by 0.1 and type -2 out by 0.1, clamped to [MinScale, MaxScale]; any
        /// other type changes nothing and returns 1. The return value is the step actually applied:
        /// at Scale 9.95 zooming in, 9.95 + 0.1 reaches 10, so Scale becomes 10 and about 0.05 is
        /// returned. The incoming currentScale is ignored and overwritten with the new Scale.
        /// </summary>
        public override double SoftZoom(int type, int devKey, ref double currentScale)
        {
            double result = 1;

            if (type == 2)
            {
                result = .1;
                if (this.Scale + result >= MaxScale)
                {
                    result = MaxScale - this.Scale;
                    this.Scale = this.MaxScale;
                }
                else
                {
                    this.Scale += result;
                }
            }
            else if (type == -2)
            {
                result = -.1;
                if (this.Scale+result <= MinScale)
                {
                    result = MinScale - Scale;
                    this.Scale = MinScale;
                }
                else
                {
                    this.Scale += result;
                }


            }
            currentScale = this.Scale;
            return result;
        }

        /// <summary>
        /// The width and height arguments are unused; the offset sum is cast to int, truncating, so
        /// Left 10 with MOffsetX 2.7 gives 12.
        /// </summary>
        public override System.Drawing.Rectangle GetVideoRect(int devKey, double orignalWidth, double orignalHeight)
        {
            return new System.Drawing.Rectangle((int)(PreviewImageRect.Left + MOffsetX),(int)( PreviewImageRect.Top + MOffsetY),PreviewImageRect.Width,PreviewImageRect.Height);

        }

        /// <summary>
        /// Shares one offset between views: a non-main call stores its offsets and sets
        /// IsOffsetChanged, and a later main call copies those stored values into its refs.
        /// </summary>
        public override void OffsetView(bool isMain, ref double offsetX, ref double offsetY)
        {
            if (isMain)
            {
                offsetX = DeltaOffsetX; 
                offsetY = DeltaOffsetY;
               
            }
            else
            {
                DeltaOffsetX = offsetX;
                DeltaOffsetY = offsetY;
                IsOffsetChanged = true;
            }           

        }

        /// <summary>
        /// When frozen, FrameSource is replaced with a clone of the frame now shown; unfreezing
        /// rebinds it to the device's live VideoFrame.
        /// </summary>
        public override void SetFreeZeen(MainDevice dv, int winKey, bool isFreeZeen)
        {
            if(isFreeZeen)
            this.FrameSource = this.FrameSource.Clone();
            else
            {
                 this.FrameSource = dv.VideoFrame;
            }                   
        }

        /// <summary>
        /// Leaving original-size mode also requests a location reset; entering it only sets the
        /// flag.
        /// </summary>
        public override void SetViewOrignal(int devKey, bool isOrignal)
        {
            if (isOrignal)
            {
                IsOrignal = true;
            }
            else
            {
                IsOrignal = false;
                IsResetLocation = true;
            }
        }

        public override void ResetLocaltionByKey(int devKey)
        {
            IsResetLocation = true;
        }

        public override void SetViewOpmation(int devKey)
        {
            return;
        }

        /// <summary>
        /// Maps the stored scale and rotation pair to an entry of WRateModels, stores it in
        /// CurRotate and returns its enum. With identity scales, any rotation other than 0, 90 or
        /// 180 is reported as TwoHundredSeventy. Any other scale pair, such as both -1, leaves
        /// CurRotate as it was, so the previous option is returned.
        /// </summary>
        public override P4WRateEnum GetCurrentAngleByKey(int devKey)
        {
            if (VideoScaleX == 1 && VideoScaleY == 1)
            {
                if (Rotate == 0)
                {
                    CurRotate = WRateModels.FirstOrDefault(o => o.RateEnum == P4WRateEnum.Zero);
                }
                else if (Rotate == 90)
                {
                    CurRotate = WRateModels.FirstOrDefault(o => o.RateEnum == P4WRateEnum.Ninety);
                }
                else if (Rotate == 180)
                {
                    CurRotate = WRateModels.FirstOrDefault(o => o.RateEnum == P4WRateEnum.HundredEighty);
                }
                else
                    CurRotate = WRateModels.FirstOrDefault(o => o.RateEnum == P4WRateEnum.TwoHundredSeventy);
            }
            else if (VideoScaleX == -1 && VideoScaleY == 1)
            {
                CurRotate = WRateModels.FirstOrDefault(o => o.RateEnum == P4WRateEnum.Mirror);
            }
            else if (VideoScaleX == 1 && VideoScaleY == -1)
            {
                CurRotate = WRateModels.FirstOrDefault(o => o.RateEnum == P4WRateEnum.Flip);
            }

            return CurRotate.RateEnum;
        }

        
        public override void SetScaleByAnyCenter(int devKey, double centerX, double centerY, double scaleValue)
        {
            
        }
    }
}
