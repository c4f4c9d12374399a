using SoltaRix.EventHandlers.Folder;
using SoltaRix.Helpers;
using SoltaRix.Models;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SoltaRix.ViewModels.CompareWindows
{
    /// <summary>
    /// The compare window: up to six pictures side by side. A picture can be turned, zoomed and
    /// saved (as shown, turned) into the folder the pictures came from.
    /// </summary>
    public class CompareWindowViewModel : BaseViewModel
    {
        #region member

        /// <summary>
        /// Zoom step and limits of a picture.
        /// </summary>
        private const double ZoomStep = 0.25;
        private const double MinScale = 0.25;
        private const double MaxScale = 4;

        #endregion

        #region attribute

        public ICommand LeftRotateCommand { get; set; }
        public ICommand RightRotateCommand { get; set; }
        public ICommand ZoomInCommand { get; set; }
        public ICommand ZoomOutCommand { get; set; }
        public ICommand SaveCommand { get; set; }

        private ObservableCollection<ComparePictureModel> pictureCollection = new ObservableCollection<ComparePictureModel>();
        /// <summary>
        /// The pictures compared.
        /// </summary>
        public ObservableCollection<ComparePictureModel> PictureCollection
        {
            get { return pictureCollection; }
            set { pictureCollection = value; RaisePropertyChanged("PictureCollection"); }
        }

        private int rowCount = 1;
        public int RowCount
        {
            get { return rowCount; }
            set { rowCount = value; RaisePropertyChanged("RowCount"); }
        }

        private int columnCount = 1;
        public int ColumnCount
        {
            get { return columnCount; }
            set { columnCount = value; RaisePropertyChanged("ColumnCount"); }
        }

        private string saveDirectory;
        /// <summary>
        /// The folder a saved picture goes to.
        /// </summary>
        public string SaveDirectory
        {
            get { return saveDirectory; }
            set { saveDirectory = value; RaisePropertyChanged("SaveDirectory"); }
        }

        #endregion

        #region method

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            LeftRotateCommand = new DelegateCommand<ComparePictureModel>(p => Rotate(p, -90), p => p != null);
            RightRotateCommand = new DelegateCommand<ComparePictureModel>(p => Rotate(p, 90), p => p != null);
            ZoomInCommand = new DelegateCommand<ComparePictureModel>(p => p.Scale = Math.Min(MaxScale, p.Scale + ZoomStep), p => p != null && p.Scale < MaxScale);
            ZoomOutCommand = new DelegateCommand<ComparePictureModel>(p => p.Scale = Math.Max(MinScale, p.Scale - ZoomStep), p => p != null && p.Scale > MinScale);
            SaveCommand = new DelegateCommand<ComparePictureModel>(Save, p => p != null && !string.IsNullOrEmpty(SaveDirectory));
        }

        protected override void RegisterLanguageHandle()
        {
            Title = LanguageHelper.CurrentPackage["Key_CompareWindow_Title"];
        }

        /// <summary>
        /// Turns the picture by angle degrees: the turned picture is a temporary file the window
        /// shows from then on.
        /// </summary>
        private static void Rotate(ComparePictureModel picture, double angle)
        {
            try
            {
                BitmapImage source = new BitmapImage();
                source.BeginInit();
                source.CacheOption = BitmapCacheOption.OnLoad;
                source.UriSource = new Uri(picture.Path, UriKind.Absolute);
                source.EndInit();
                TransformedBitmap turned = new TransformedBitmap(source, new RotateTransform(angle));
                string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".png");
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(turned));
                using (FileStream stream = File.Create(path))
                {
                    encoder.Save(stream);
                }
                picture.Path = path;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Saves the picture as shown into the save folder, under its own name (numbered when the
        /// name is taken), and shows it in the folder view.
        /// </summary>
        private void Save(ComparePictureModel picture)
        {
            try
            {
                string name = Path.GetFileNameWithoutExtension(picture.FileName) + Path.GetExtension(picture.Path);
                string destPath = PathHelper.CreateNewNameIsExistSameFileName(Path.Combine(SaveDirectory, name));
                File.Copy(picture.Path, destPath);
                FolderAddItemEventArg addItem = new FolderAddItemEventArg(null);
                addItem.InitalizationWhenExistFile(destPath, true);
                EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, addItem);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        #endregion
    }
}
