using System.Windows;

namespace Azure_AD_Group_Bulk_Add
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        // One instance, so the input and the results stay when the user comes back to it.
        private readonly Add addPage = new Add();

        public MainWindow()
        {
            InitializeComponent();
            DataContext = App.Context;

            MainFrame.Navigate(addPage);
        }
    }
}
