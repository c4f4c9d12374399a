using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using SoltaRix.Models;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.Services.CompareWindows
{
    /// <summary>
    /// Builds the pictures of the compare window and lays them out in a grid.
    /// </summary>
    public static class CompareWindowService
    {
        /// <summary>
        /// One picture per image path, in the given order.
        /// </summary>
        public static ObservableCollection<ComparePictureModel> InitializedPirCollection(List<string> pathStrings)
        {
            ObservableCollection<ComparePictureModel> pictures = new ObservableCollection<ComparePictureModel>();
            foreach (string path in pathStrings)
            {
                pictures.Add(new ComparePictureModel
                {
                    Path = path,
                    FileName = Path.GetFileName(path)
                });
            }
            return pictures;
        }

        /// <summary>
        /// Grid for count pictures: 1 gives 1x1, 2 gives 1x2, 3 gives 1x3, 4 gives 2x2, 5 and 6
        /// give 2x3. Returns the number of pictures the grid shows.
        /// </summary>
        public static int UpdateRowCount(int count, out int rowCount, out int columnCount)
        {
            if (count <= 3)
            {
                rowCount = 1;
                columnCount = Math.Max(count, 1);
            }
            else if (count == 4)
            {
                rowCount = 2;
                columnCount = 2;
            }
            else
            {
                rowCount = 2;
                columnCount = 3;
            }
            return Math.Min(count, rowCount * columnCount);
        }

        /// <summary>
        /// Puts the tool bar of each shown picture at the outer edge of the grid (filled row by
        /// row): above the pictures of the top row of a two-row grid, below them otherwise.
        /// </summary>
        public static void UpdateItemBarPosition(int count, ObservableCollection<ComparePictureModel> pictures)
        {
            int rowCount;
            int columnCount;
            UpdateRowCount(count, out rowCount, out columnCount);
            for (int i = 0; i < pictures.Count && i < count; i++)
            {
                pictures[i].IsBarOnTop = rowCount > 1 && i < columnCount;
            }
        }

        /// <summary>
        /// Tool bar texts in the current language.
        /// </summary>
        public static void UpdateLanguage(ObservableCollection<ComparePictureModel> pictures)
        {
            Dictionary<string, string> package = LanguageHelper.CurrentPackage;
            foreach (ComparePictureModel picture in pictures)
            {
                picture.LeftRotateText = package["LEFTROTATEKEY"];
                picture.RightRotateText = package["RIGHTROTATEKEY"];
                picture.ZoomInText = package["ZOOMINKEY"];
                picture.ZoomOutText = package["ZOOMOUTKEY"];
                picture.SaveText = package["SAVEKEY"];
            }
        }
    }
}
