using System.Windows;

namespace Azure_AD_Group_Bulk_Add
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The state shared by every window and page.
        /// </summary>
        public static dataContext Context { get; } = new dataContext();
    }
}
