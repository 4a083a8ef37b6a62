// Stand-in for Syncfusion's WPF busy indicator (SfBusyIndicator), under the XAML namespace the refund screen uses:
// shown while IsBusy is true, collapsed otherwise.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Controls.Notification")]

namespace Syncfusion.Windows.Controls.Notification
{
    public class SfBusyIndicator : Control
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(SfBusyIndicator),
            new PropertyMetadata(false, (d, e) => ((SfBusyIndicator)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public SfBusyIndicator()
        {
            Visibility = Visibility.Collapsed;
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }
    }
}
