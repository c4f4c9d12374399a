using System;

namespace SoltaRix.EventHandlers
{
    public class BookExportEventArg : EventArgs
    {
    }
}
