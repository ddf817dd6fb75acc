/*
 * NCPageBase page whose constructor only loads its XAML markup.
 */
namespace quanovel.Pages
{
    public partial class IWPageLicense : NCPageBase
    {
        public IWPageLicense()
        {
            this.InitializeComponent();
        }
    }
}
