/*
 * NCPageBase page whose constructor only loads its XAML markup.
 */
namespace quanovel.Pages
{
    public partial class IWPageLoading : NCPageBase
    {
        public IWPageLoading()
        {
            this.InitializeComponent();
        }
    }
}
