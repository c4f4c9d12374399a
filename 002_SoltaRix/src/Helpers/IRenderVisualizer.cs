using System.Drawing;
using System.Windows.Media;
using SoltaRix.Enums.VP;
using SoltaRix.ViewModels.VideoManager;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// View operations of one preview pane; each renderer's visualizer model implements them.
    /// </summary>
    public interface IRenderVisualizer
    {
        void SetAngle(int devKey, int angle);
        void Mirror(int devKey);
        void Flip(int devKey);
        void RefreshView(ImageSource imageSource);
        void ResetAllPTZ(int devKey);
        /// <summary>
        /// currentScale is passed by reference, so the caller's scale may change as well as the
        /// value returned.
        /// </summary>
        double SoftZoom(int type, int devKey, ref double currentScale);
        Rectangle GetVideoRect(int devKey, double orignalWidth, double orignalHeight);
        /// <summary>
        /// The offsets are passed by reference, so the implementation may change the caller's
        /// values.
        /// </summary>
        void OffsetView(bool isMain, ref double offsetX, ref double offsetY);
        void SetFreeZeen(MainDevice dv, int winKey, bool isFreeZeen);
        void SetViewOrignal(int devKey, bool isOrignal);
        void ResetLocaltionByKey(int devKey);
        void SetViewOpmation(int devKey);
        P4WRateEnum GetCurrentAngleByKey(int devKey);
        void SetScaleByAnyCenter(int devKey, double centerX, double centerY, double scaleValue);
    }
}
