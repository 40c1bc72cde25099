using System;
using System.Linq;
using System.Windows;
using Microsoft.Graph.Models;

namespace Azure_AD_Group_Bulk_Add
{
    /// <summary>
    /// Interaction logic for SearchWindow.xaml
    /// </summary>
    public partial class SearchWindow : Window
    {
        public SearchWindow()
        {
            InitializeComponent();
            DataContext = App.Context; //Set DataContext
        }

        /// <summary>
        /// Looks up the groups whose display name starts with the typed text.
        /// </summary>
        private async void Search_Click(object sender, RoutedEventArgs e)
        {
            string groupName = App.Context.GroupName;
            if (string.IsNullOrEmpty(groupName))
            {
                return;
            }
            App.Context.GroupStatusText = "Searching...";
            App.Context.GroupStatusColour = "White";
            try
            {
                // Single quotes are doubled for the OData string literal, as on the Add page.
                string cleanedName = groupName.Replace("'", "''");
                GroupCollectionResponse groups = await App.Context.GraphClient.Groups.GetAsync(requestConfiguration =>
                {
                    requestConfiguration.QueryParameters.Filter = $"startswith(displayName,'{cleanedName}')";
                    requestConfiguration.QueryParameters.Select = new string[] { "id", "displayName", "description", "groupTypes" };
                });
                App.Context.GroupsResult = groups.Value;
                // A new list, so the list box refreshes
                App.Context.GroupList = groups.Value.Select(g => g.DisplayName).ToList();
                App.Context.GroupStatusText = groups.Value.Count > 0 ? $"Found {groups.Value.Count} groups" : "No groups found";
                App.Context.GroupStatusColour = "White";
            }
            catch (Exception exception)
            {
                App.Context.GroupStatusText = $"Failed to search groups: {exception.Message}";
                App.Context.GroupStatusColour = "Red";
            }
        }

        /// <summary>
        /// The picked group becomes the Add page's group. Its name box then loads the counts.
        /// </summary>
        private void Select_Click(object sender, RoutedEventArgs e)
        {
            // GroupList holds the names of GroupsResult in the same order
            int index = GroupListBox.SelectedIndex;
            if (index < 0)
            {
                return;
            }
            Group group = App.Context.GroupsResult[index];
            string groupType = group.GroupTypes.Contains("Unified") ? "Microsoft 365" : "Security";
            if (group.GroupTypes.Contains("DynamicMembership"))
            {
                groupType += " (dynamic)";
            }
            App.Context.GroupType = groupType;
            App.Context.SelectedGroup = group;
            Close();
        }
    }
}
