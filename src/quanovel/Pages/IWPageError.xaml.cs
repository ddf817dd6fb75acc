/*
 * NCPageBase page whose constructor only loads its XAML markup.
 */
namespace quanovel.Pages
{
    public partial class IWPageError : NCPageBase
    {
        public IWPageError()
        {
            this.InitializeComponent();
        }
    }
}
