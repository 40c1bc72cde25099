using System;
using System.Windows;
using Microsoft.Win32;
using Wpf.Ui.Controls;

namespace Azure_AD_Group_Bulk_Add
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : UiPage
    {
        public Settings()
        {
            InitializeComponent();
            DataContext = App.Context; //Set DataContext
        }

        /// <summary>
        /// Stores the ids in the key the Add page reads at start, then signs in with them.
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\SeldeVo\AzureADGroupBulkAdd"))
                {
                    key.SetValue("AppId", App.Context.AppId, RegistryValueKind.String);
                    key.SetValue("TenantId", App.Context.TenantId, RegistryValueKind.String);
                }
                App.SignIn();
            }
            catch (Exception exception)
            {
                App.Context.StatusText = $"Failed to save settings: {exception.Message}";
                App.Context.StatusColour = "Red";
                return;
            }
            Add.AddPage.InfoBar_StartUp.IsOpen = false;
            App.Context.StatusText = "Settings saved";
            App.Context.StatusColour = "White";
        }
    }
}
