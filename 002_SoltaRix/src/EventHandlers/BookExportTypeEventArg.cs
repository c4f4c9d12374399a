using System;

namespace SoltaRix.EventHandlers
{
    public class BookExportTypeEventArg : EventArgs
    {
    }
}
