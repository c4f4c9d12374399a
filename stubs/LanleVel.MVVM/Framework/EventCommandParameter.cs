// Stand-in for the maker's MVVM library (LanleVel.MVVM.Framework): what an event command hands
// its command: the element that raised the event, the event's arguments and the bound parameter.
using System;

namespace LanleVel.MVVM.Framework
{
    public class EventCommandParameter
    {
        public object Sender { get; set; }

        public EventArgs EventArgs { get; set; }

        public object Parameter { get; set; }
    }
}
