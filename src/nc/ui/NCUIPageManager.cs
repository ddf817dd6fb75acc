/*
 * Keeps a set of named WPF elements and makes exactly one of them visible at a time by toggling
 * Visibility. The constructor collapses every element and shows the default one. ShowView then
 * collapses the current element and shows the requested one, tracking which is current by name.
 */
using System.Collections.Generic;
using System.Windows;

namespace nc.ui
{
    class NCUIPageManager<TView> where TView : FrameworkElement
    {
        private Dictionary<string, TView> views = new Dictionary<string, TView>();
        private string actualView = "";

        /// <summary>
        /// Null entries are skipped. Two views with the same Name make Add throw. defaultView must
        /// match the Name of a supplied view, or the indexer throws KeyNotFoundException.
        /// </summary>
        public NCUIPageManager(IEnumerable<TView> allViews, string defaultView)
        {
            views.Clear();
            foreach (TView view in allViews)
            {
                if (view != null)
                {
                    view.Visibility = Visibility.Collapsed;
                    views.Add(view.Name, view);
                }
            }

            actualView = defaultView;
            views[actualView].Visibility = Visibility.Visible;
        }

        public void ShowView(string pageId)
        {
            // Both lookups happen before actualView changes, so an unknown pageId throws and
            // leaves the current page shown. Asking for the current page collapses it and then
            // makes it visible again.
            SwapView(views[actualView], views[pageId]);
            actualView = pageId;
        }

        private void SwapView(TView oldVisual, TView newVisual)
        {
            oldVisual.Visibility = Visibility.Collapsed;
            newVisual.Visibility = Visibility.Visible;
        }
    }
}
