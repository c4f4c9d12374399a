using System;

namespace SoltaRix.Controls
{
    public class CurrentPageArgs : EventArgs
    {
    }
}
