/*
 * Holds the state one time-lapse view binds to: the latest image path, the shot count as a number
 * and as text, and two WPF Visibility flags. Both flags start Collapsed, so the count text and the
 * snapshot stay hidden until a caller sets them Visible. Each setter raises PropertyChanged on
 * every assignment.
 */
using LanleVel.MVVM.Framework;
using System.Windows;

namespace SoltaRix.Models
{
    /// <summary>
    /// 延时摄影数据模型
    /// </summary>
    public class StopMotionModel : ObservableObject
    {
        private string imagePath;
        /// <summary>
        /// 延时摄影图片地址
        /// </summary>
        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                imagePath = value;
                RaisePropertyChanged("ImagePath");
            }
        }

        /// <summary>
        /// Kept apart from ShotCount, and nothing here keeps the text in step with the number.
        /// </summary>
        private string shotCountText;
        /// <summary>
        /// 已拍摄张数文本
        /// </summary>
        public string ShotCountText
        {
            get { return shotCountText; }
            set
            {
                shotCountText = value;
                RaisePropertyChanged("ShotCountText");
            }
        }
        /// <summary>
        /// Starts Collapsed, so the count stays hidden until a caller shows it.
        /// </summary>
        private Visibility countVisible = Visibility.Collapsed;
        /// <summary>
        /// 已拍摄张数textbox是否可见
        /// </summary>
        public Visibility CountVisible
        {
            get { return countVisible; }
            set
            {
                countVisible = value;
                RaisePropertyChanged("CountVisible");
            }
        }
        /// <summary>
        /// Also starts Collapsed, so no snapshot shows before the first one is set Visible.
        /// </summary>
        private Visibility imageVisible = Visibility.Collapsed;
        /// <summary>
        /// 延时摄影视频截图是否可见
        /// </summary>
        public Visibility ImageVisible
        {
            get { return imageVisible; }
            set
            {
                imageVisible = value;
                RaisePropertyChanged("ImageVisible");
            }
        }

        private int shotCount;
        /// <summary>
        /// 延时拍摄总张数
        /// </summary>
        public int ShotCount
        {
            get { return shotCount; }
            set
            {
                shotCount = value;
                // Changing the total does not update ShotCountText.
                RaisePropertyChanged("ShotCount");
            }
        }
    }
}
