/*
 * Page that offers repair or uninstall and reports the choice through NCPageBase's navigation
 * events.
 */
using System.Windows;
using System.Windows.Controls;

namespace quanovel.Pages
{
    public partial class IWPageUninstall : NCPageBase
    {
        /// <summary>
        /// Plain auto properties that raise no change notifications.
        /// </summary>
        public bool IsRepairActive { get; set; }
        public bool IsUninstallActive { get; set; }

        public static readonly DependencyProperty BundleNameProperty = DependencyProperty.Register("BundleName", typeof(string), typeof(IWPageUninstall), new PropertyMetadata(""));

        public string BundleName
        {
            get { return (string)GetValue(BundleNameProperty); }
            set { SetValue(BundleNameProperty, value);}
        }


        public IWPageUninstall()
        {
            this.InitializeComponent();
            // Repair starts out as the active choice.
            this.IsRepairActive = true;
            
            this.IWPageUninstallActions.DataContext = this;
        }

        /// <summary>
        /// Uninstall raises Next and repair raises Previous. If both flags are true, both events
        /// fire, in that order.
        /// </summary>
        private void OnRunAction(object sender, RoutedEventArgs e)
        {
            if (this.IsUninstallActive)
            {
                InvokeNext(sender, e);
            }
            if (this.IsRepairActive)
            {
                InvokePrevious(sender, e);
            }
        }
    }
}
