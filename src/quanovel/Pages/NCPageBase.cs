/*
 * Base class for wizard pages. It registers three bubbling routed events, Next, Previous and
 * Cancel, wraps them as CLR events so hosts can subscribe, and offers protected helpers that raise
 * them. Because the events bubble, a container higher in the element tree can handle navigation
 * for every page it holds. OnBeforeVisible is an empty virtual hook that subclasses can override.
 */
using System.Windows;



namespace quanovel.Pages
{
    public class NCPageBase : System.Windows.Controls.UserControl
    {

        public static readonly RoutedEvent NextEvent = EventManager.RegisterRoutedEvent("Next", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NCPageBase));
        public static readonly RoutedEvent PreviousEvent = EventManager.RegisterRoutedEvent("Previous", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NCPageBase));
        public static readonly RoutedEvent CancelEvent = EventManager.RegisterRoutedEvent("Cancel", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NCPageBase));


        public event RoutedEventHandler Next
        {
            add { AddHandler(NextEvent, value); }
            remove { RemoveHandler(NextEvent, value); }
        }


        public event RoutedEventHandler Previous
        {
            add { AddHandler(PreviousEvent, value); }
            remove { RemoveHandler(PreviousEvent, value); }
        }


        public event RoutedEventHandler Cancel
        {
            add { AddHandler(CancelEvent, value); }
            remove { RemoveHandler(CancelEvent, value); }
        }

        protected void InvokeNext(object sender, RoutedEventArgs e)
        {
            // The given sender becomes the event Source; the incoming e is not passed on.
            var routedEventArgs = new RoutedEventArgs(NextEvent, sender);
            RaiseEvent(routedEventArgs);
        }


        protected void InvokePrevious(object sender, RoutedEventArgs e)
        {
            var routedEventArgs = new RoutedEventArgs(PreviousEvent, sender);
            RaiseEvent(routedEventArgs);
        }


        protected void InvokeCancel(object sender, RoutedEventArgs e)
        {
            // No source is given here, so WPF sets Source to this page when the event is raised.
            var routedEventArgs = new RoutedEventArgs(CancelEvent);
            RaiseEvent(routedEventArgs);
        }


        public virtual void OnBeforeVisible()
        {

        }

    }
}
