using System.Windows;

namespace quanovel.Pages
{
    public partial class IWPageDirectory : NCPageBase
    {
        /// <summary>
        /// Raised, bubbling, by the Browse button; the window that hosts the page shows the folder
        /// picker.
        /// </summary>
        public static readonly RoutedEvent BrowseEvent = EventManager.RegisterRoutedEvent("Browse", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IWPageDirectory));

        public event RoutedEventHandler Browse
        {
            add { AddHandler(BrowseEvent, value); }
            remove { RemoveHandler(BrowseEvent, value); }
        }

        public IWPageDirectory()
        {
            this.InitializeComponent();
        }

        private void InvokeBrowse(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(BrowseEvent, sender));
        }
    }
}
