/*
 * Event data for saving the whiteboard: the file type to write and the path to write it to.
 */
using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// Saves the whiteboard.
    /// </summary>
    public class WBSaveEventArg : EventArgs
    {
        public FileTypeEnum FileType { get; set; }

        public string SavePath { get; set; }
    }
}
