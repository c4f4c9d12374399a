using System;

namespace SoltaRix.EventHandlers.ShareImage
{
    public class ShareImageProStatusEventArg : EventArgs
    {
    }
}
