/*
 * Banner control with a title, subtitle, background image and icon. Each is a dependency property,
 * so it can be set or bound from XAML. The constructor sets LayoutRoot's DataContext to the
 * control itself. Bindings inside the banner then resolve against these properties, while the
 * control's own DataContext stays with the page that hosts it.
 */
using System.Windows;
using System.Windows.Controls;

namespace quanovel.Pages
{
    public partial class IWPageTopBaner : UserControl
    {
        /// <summary>
        /// Title shows the literal "Title" until it is set, and Subtitle defaults to empty.
        /// BackgroundImage and Icon default to null.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(IWPageTopBaner), new PropertyMetadata("Title"));
        public static readonly DependencyProperty SubtitleProperty = DependencyProperty.Register("Subtitle", typeof(string), typeof(IWPageTopBaner), new PropertyMetadata(""));
        public static readonly DependencyProperty BackgroundImageProperty = DependencyProperty.Register("BackgroundImage", typeof(string), typeof(IWPageTopBaner));
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(string), typeof(IWPageTopBaner), new PropertyMetadata());

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Subtitle
        {
            get { return (string)GetValue(SubtitleProperty); }
            set { SetValue(SubtitleProperty, value); }
        }

        public string BackgroundImage
        {
            get { return (string)GetValue(BackgroundImageProperty); }
            set { SetValue(BackgroundImageProperty, value); }
        }

        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public IWPageTopBaner()
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, because LayoutRoot exists only after the markup has
            // loaded.
            this.LayoutRoot.DataContext = this;
        }
    }
}
