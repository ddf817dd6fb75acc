/*
 * NCPageBase page whose constructor only loads its XAML markup.
 */
namespace quanovel.Pages
{
    public partial class IWPageComplete : NCPageBase
    {
        public IWPageComplete()
        {
            this.InitializeComponent();
        }
    }
}
