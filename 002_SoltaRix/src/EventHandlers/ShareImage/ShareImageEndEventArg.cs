using System;

namespace SoltaRix.EventHandlers.ShareImage
{
    public class ShareImageEndEventArg : EventArgs
    {
    }
}
