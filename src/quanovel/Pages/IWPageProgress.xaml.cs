/*
 * NCPageBase page whose constructor only loads its XAML markup.
 */
namespace quanovel.Pages
{
    public partial class IWPageProgress : NCPageBase
    {
        public IWPageProgress()
        {
            this.InitializeComponent();
        }
    }
}
