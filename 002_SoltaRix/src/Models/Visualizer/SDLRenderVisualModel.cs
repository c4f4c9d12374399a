/*
 * Sends every view transform for a device to PreViewControl.SDLRenderSvc, keyed by device key,
 * instead of holding it in properties. Zoom, rotation, flips, offsets, freezing and original-size
 * mode all go straight to the service. GetCurrentAngleByKey reads the angle and flip back from the
 * service to report the current option. CreateByParent builds a child model by copying the
 * parent's properties through reflection.
 */
using SoltaRix.Enums.VP;
using SoltaRix.ViewModels.VideoManager;
using PreViewControl;
using SDL2;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Media;

namespace SoltaRix.Models.Visualizer
{
    public class SDLRenderVisualModel : VisualizerModel
    {
        public SDLRenderVisualModel(string uid):base(uid){ }

        /// <summary>
        /// Gives the child a fresh GUID uid, then copies each public property of the parent that
        /// has the same name and type on the child, is writable and is not null. Uid is skipped so
        /// the new GUID is kept. Reference-type values are assigned as-is, so parent and child
        /// share the same instances.
        /// </summary>
        public static SDLRenderVisualModel CreateByParent(VisualizerModel parent)
        {
            SDLRenderVisualModel childVisual = new SDLRenderVisualModel(Guid.NewGuid().ToString());

            var properties = parent.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                var property = properties[i];
                var edp = childVisual.GetType().GetProperty(property.Name, property.PropertyType);

                if (property.Name == "Uid") continue;

                object value = property.GetValue(parent, null);
                if (edp != null && value != null && edp.CanWrite)
                {
                    edp.SetValue(childVisual, value, null);
                }
            }

            return childVisual;

        }

        /// <summary>
        /// True unless the model is a video model, so the result follows IsVideoModel.
        /// </summary>
        public override bool IsDeviceTransform
        {
            get { return !IsVideoModel; }
        }

        private bool isDeviceTransform;
      

        private double maxScale = 10;
        public override double MaxScale
        {
            get{ return maxScale; }
            set{maxScale = value;RaisePropertyChanged("MaxScale");}
        }

        private double minScale = 1;
        /// <summary>
        /// Raises a change only when the value really changes.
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

        private bool isResetLocation;
        /// <summary>
        /// Unlike the image renderer, setting this does not touch IsOneToOne.
        /// </summary>
        public override bool IsResetLocation
        {
            get { return isResetLocation; }
            set
            {
                isResetLocation = value;
                RaisePropertyChanged("IsResetLocation");
            }
        }

        /// <summary>
        /// Always passes SDL_FLIP_NONE, so rotating clears any mirror or flip set before.
        /// </summary>
        public override void SetAngle(int devKey, int angle)
        {
            PreViewControl.SDLRenderSvc.SDL2_Rotate(devKey, angle, SDL.SDL_RendererFlip.SDL_FLIP_NONE); 
        }

        public override void Mirror(int devKey)
        {
            // SDL's vertical flip is used for Mirror and the horizontal flip for Flip.
            // GetCurrentAngleByKey reads vertical back as Flip and horizontal as Mirror, as
            // SetDeviceRate calls Mirror for the Flip option (type 4) and Flip for Mirror.
            PreViewControl.SDLRenderSvc.SDL2_Rotate(devKey, 0,SDL.SDL_RendererFlip.SDL_FLIP_VERTICAL);
        }

        public override void Flip(int devKey)
        {
            PreViewControl.SDLRenderSvc.SDL2_Rotate(devKey, 0, SDL.SDL_RendererFlip.SDL_FLIP_HORIZONTAL);
        }

        public override void RefreshView(ImageSource imageSource)
        {
            
        }

        /// <summary>
        /// Resets the pan position first, then the rotation and flip.
        /// </summary>
        public override void ResetAllPTZ(int devKey)
        {
            PreViewControl.SDLRenderSvc.SDL2_ResetLocaltionByKey(devKey);
            PreViewControl.SDLRenderSvc.SDL2_Rotate(devKey, 0, SDL.SDL_RendererFlip.SDL_FLIP_NONE);
        }

        /// <summary>
        /// A negative devKey returns 1 and leaves currentScale untouched. A positive type calls
        /// SDL2_ZoomOut, a negative type SDL2_ZoomIn, and type 0 applies currentScale as an
        /// absolute zoom. currentScale is then replaced by the service's actual scale, and when
        /// that is exactly 1 the location is reset, recentring the view. The service's own result
        /// is returned.
        /// </summary>
        public override double SoftZoom(int type, int devKey, ref double currentScale)
        {
            if (devKey < 0) return 1;

            double result = 1;
            if (type > 0)
            {
                result = PreViewControl.SDLRenderSvc.SDL2_ZoomOut(devKey);
            }
            else if (type < 0)
            {
                result = PreViewControl.SDLRenderSvc.SDL2_ZoomIn(devKey);
            }
            else
            {
                result = PreViewControl.SDLRenderSvc.SDL2_Zoom(devKey, currentScale);
            }
            currentScale = PreViewControl.SDLRenderSvc.SDL2_GetCurrentScaleByKey(devKey);
            if (currentScale == 1)
            {
                PreViewControl.SDLRenderSvc.SDL2_ResetLocaltionByKey(devKey);
            }
            return result;
        }

        /// <summary>
        /// The sizes are cast to int, truncating, so a width of 1920.7 is passed as 1920.
        /// </summary>
        public override Rectangle GetVideoRect(int devKey, double orignalWidth, double orignalHeight)
        {
            return PreViewControl.SDLRenderSvc.GetFirstDstRect(devKey, (int)orignalWidth, (int)orignalHeight); 
        }

        /// <summary>
        /// Uses this model's own Key, not a device key parameter, and the service may write back
        /// both offsets through the refs.
        /// </summary>
        public override void OffsetView(bool isMain, ref double offsetX, ref double offsetY)
        {
            PreViewControl.SDLRenderSvc.SDL2_OffsetView(Key,isMain, ref offsetX, ref offsetY);

           
        }

        /// <summary>
        /// The device key comes from dv.CurrentDevice; winKey picks the window to freeze or
        /// release.
        /// </summary>
        public override void SetFreeZeen(MainDevice dv, int winKey, bool isFreeZeen)
        {
            PreViewControl.SDLRenderSvc.SDL2_FreeZeenView(dv.CurrentDevice.Key, winKey, isFreeZeen);
        }

        public override void SetViewOrignal(int devKey, bool isOrignal)
        {
            PreViewControl.SDLRenderSvc.SDL2_SetViewOrignal(devKey, isOrignal);
        }

        public override void ResetLocaltionByKey(int devKey)
        {
            PreViewControl.SDLRenderSvc.SDL2_ResetLocaltionByKey(devKey);
        }

        public override void SetViewOpmation(int devKey)
        {
            PreViewControl.SDLRenderSvc.SDL2_SetViewOpmation(devKey);
        }

        /// <summary>
        /// Flip is checked before angle, so any flipped view is reported as Mirror or Flip whatever
        /// its angle. Angles are compared with exact equality: 0 and 360 both give Zero, and any
        /// angle not listed also falls back to Zero.
        /// </summary>
        public override P4WRateEnum GetCurrentAngleByKey(int devKey)
        {
            double ang = PreViewControl.SDLRenderSvc.GetCurrentAngleByKey(devKey);
            SDL.SDL_RendererFlip flip = PreViewControl.SDLRenderSvc.GetCurrentFlipByKey(devKey);
            if (flip == SDL.SDL_RendererFlip.SDL_FLIP_HORIZONTAL)
            {
                return P4WRateEnum.Mirror;
            }
            else if (flip == SDL.SDL_RendererFlip.SDL_FLIP_VERTICAL)
            {
                return P4WRateEnum.Flip;
            }
            else if(ang ==0 || ang ==360)
            {
                return P4WRateEnum.Zero;
            }
            else if (ang == 90)
            {
                return P4WRateEnum.Ninety;
            }
            else if (ang == 180)
            {
                return P4WRateEnum.HundredEighty;
            }
            else if (ang == 270)
            {
                return P4WRateEnum.TwoHundredSeventy;
            }

            return P4WRateEnum.Zero;
        }

        public override void SetScaleByAnyCenter(int devKey, double centerX, double centerY, double scaleValue)
        {
            PreViewControl.SDLRenderSvc.SDL2_SetScaleByAnyCenter(devKey,centerX,centerY,scaleValue);
        }

       
    }
}
