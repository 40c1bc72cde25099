// Stand-in for the WPF-UI controls package, which NuGet does not serve here. It holds only the
// controls that the program uses, built on the plain WPF controls of the same names.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.lepo.co/wpfui/2022/xaml", "Wpf.Ui.Controls")]

namespace Wpf.Ui.Controls
{
    public class UiPage : Page { }

    public class Button : System.Windows.Controls.Button { }

    public class TextBox : System.Windows.Controls.TextBox { }

    public class DataGrid : System.Windows.Controls.DataGrid { }

    public enum InfoBarSeverity { Informational, Success, Warning, Error }

    /// <summary>
    /// A banner that shows its Title and Message, coloured by Severity, while IsOpen is true.
    /// </summary>
    public class InfoBar : Border
    {
        private readonly TextBlock title = new TextBlock { FontWeight = FontWeights.Bold };
        private readonly TextBlock message = new TextBlock { TextWrapping = TextWrapping.Wrap };
        private InfoBarSeverity severity;
        private bool isOpen;

        public InfoBar()
        {
            Padding = new Thickness(8);
            var panel = new StackPanel();
            panel.Children.Add(title);
            panel.Children.Add(message);
            Child = panel;
            Severity = InfoBarSeverity.Informational;
            IsOpen = false;
        }

        public string Title
        {
            get { return title.Text; }
            set { title.Text = value; }
        }

        public string Message
        {
            get { return message.Text; }
            set { message.Text = value; }
        }

        public InfoBarSeverity Severity
        {
            get { return severity; }
            set
            {
                severity = value;
                switch (value)
                {
                    case InfoBarSeverity.Success: Background = Brushes.PaleGreen; break;
                    case InfoBarSeverity.Warning: Background = Brushes.Khaki; break;
                    case InfoBarSeverity.Error: Background = Brushes.LightPink; break;
                    default: Background = Brushes.LightSteelBlue; break;
                }
            }
        }

        public bool IsOpen
        {
            get { return isOpen; }
            set
            {
                isOpen = value;
                Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
