// Stand-in for the maker's MVVM library (LanleVel.MVVM.Framework): one event per argument type,
// published to every handler that subscribed to it.
using System;

namespace LanleVel.MVVM.Framework
{
    public class EventAggregator<TArg>
    {
        public static EventAggregator<TArg> Instance { get; } = new EventAggregator<TArg>();

        public event EventHandler<TArg> Event;

        public void Publish(object sender, TArg arg)
        {
            Event?.Invoke(sender, arg);
        }
    }
}
