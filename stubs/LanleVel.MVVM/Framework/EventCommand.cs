// Stand-in for the maker's MVVM library (LanleVel.MVVM.Framework): runs a bound command when an
// element raises an event, with an EventCommandParameter. In XAML:
//   <fw:EventCommands.Commands>
//     <fw:EventCommand Event="Loaded" Command="{Binding LoadedCommand}" CommandParameter="{Binding ElementName=Win}" />
//   </fw:EventCommands.Commands>
// An attached routed event is named with its owner: Event="ScrollViewer.ScrollChanged".
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace LanleVel.MVVM.Framework
{
    public class EventCommand : Freezable
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(EventCommand));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(EventCommand));

        /// <summary>
        /// Name of the element's event, such as Loaded or MouseLeftButtonDown.
        /// </summary>
        public string Event { get; set; }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        internal void Attach(DependencyObject target)
        {
            MethodInfo handler = typeof(EventCommand).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            // An attached routed event of a WPF control is named with its owner, such as
            // ScrollViewer.ScrollChanged, and read from the owner's static <Name>Event field.
            int dot = Event.IndexOf('.');
            if (dot > 0)
            {
                Type owner = Array.Find(typeof(FrameworkElement).Assembly.GetTypes(), t => t.Name == Event.Substring(0, dot));
                var routed = (RoutedEvent)owner.GetField(Event.Substring(dot + 1) + "Event", BindingFlags.Public | BindingFlags.Static).GetValue(null);
                ((UIElement)target).AddHandler(routed, Delegate.CreateDelegate(routed.HandlerType, this, handler));
                return;
            }
            EventInfo info = target.GetType().GetEvent(Event);
            if (info == null)
                throw new ArgumentException(target.GetType().Name + " has no event " + Event);
            info.AddEventHandler(target, Delegate.CreateDelegate(info.EventHandlerType, this, handler));
        }

        private void OnEvent(object sender, EventArgs e)
        {
            var parameter = new EventCommandParameter { Sender = sender, EventArgs = e, Parameter = CommandParameter };
            ICommand command = Command;
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new EventCommand();
        }
    }

    public class EventCommandCollection : FreezableCollection<EventCommand>
    {
    }

    public static class EventCommands
    {
        public static readonly DependencyProperty CommandsProperty =
            DependencyProperty.RegisterAttached("Commands", typeof(EventCommandCollection), typeof(EventCommands));

        public static EventCommandCollection GetCommands(DependencyObject target)
        {
            var commands = (EventCommandCollection)target.GetValue(CommandsProperty);
            if (commands == null)
            {
                commands = new EventCommandCollection();
                ((INotifyCollectionChanged)commands).CollectionChanged += (s, e) =>
                {
                    if (e.NewItems == null)
                        return;
                    foreach (EventCommand command in e.NewItems)
                        command.Attach(target);
                };
                target.SetValue(CommandsProperty, commands);
            }
            return commands;
        }
    }
}
