/*
 * Bindable state for one selectable board or canvas item: its position index, selection flag,
 * background brush and grid-line toggle. Every setter raises PropertyChanged unconditionally.
 * Nothing here stops more than one item from being selected.
 */
using LanleVel.MVVM.Framework;
using System;

namespace SoltaRix.Models.Visualizer
{
    public class MWhiteBorder : ObservableObject
    {
        private int index;
        public int Index
        {
            get { return index; }
            set
            {
                index = value;
                RaisePropertyChanged("Index");
            }
        }

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Typed as Object, so a brush or any other value can be assigned and passed to the binding
        /// unchecked.
        /// </summary>
        private Object canvasBrush;
        public Object CanvasBrush
        {
            get { return canvasBrush; }
            set
            {
                canvasBrush = value;
                RaisePropertyChanged("CanvasBrush");
            }
        }

        private bool isGridLine;
        public bool IsGridLine
        {
            get { return isGridLine; }
            set
            {
                isGridLine = value;
                RaisePropertyChanged("IsGridLine");
            }
        }
    }
}
