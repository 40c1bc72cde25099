using System.Windows;

namespace Azure_AD_Group_Bulk_Add
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        // One instance of each page, so the input and the results stay when the user comes back.
        private readonly Add addPage = new Add();
        private readonly Settings settingsPage = new Settings();

        public MainWindow()
        {
            InitializeComponent();
            DataContext = App.Context;

            MainFrame.Navigate(addPage);
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            MainFrame.Navigate(addPage);
        }

        private void Settings_Click(object sender, RoutedEventArgs e)
        {
            MainFrame.Navigate(settingsPage);
        }
    }
}
