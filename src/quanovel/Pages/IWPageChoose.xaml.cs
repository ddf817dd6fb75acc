/*
 * NCPageBase page whose constructor only loads its XAML markup.
 */
namespace quanovel.Pages
{
    public partial class IWPageChoose : NCPageBase
    {
        public IWPageChoose()
        {
            this.InitializeComponent();
        }
    }
}
