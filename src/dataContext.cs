/*
 * Holds the state shared between the application's window and its Azure AD group operations. That
 * state covers the sign-in identifiers, a browser credential and Graph client, group search
 * results and the chosen group, member counts, status text and colours, and a DataTable of rows.
 * Each public property wraps a private field and raises PropertyChanged with its own name on every
 * assignment, so data-bound controls can refresh. Nothing here validates, compares or derives
 * values: callers write them and listeners read them back. Only reassigning a property raises the
 * event, so changes made inside a contained list, array or DataTable are not announced by this
 * class.
 */
using Azure.Identity;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace Azure_AD_Group_Bulk_Add
{
    public class dataContext : INotifyPropertyChanged
    {
        // NotifyPropertyChanged
        private string appId;
        private string tenantId;
        private double progressBar;
        private string statusText;
        private string statusColour;
        private string groupStatusText;
        private string groupStatusColour;
        private List<string> groupList;
        /// <summary>
        /// The credential and Graph client are only stored here. This class neither builds them nor
        /// checks them against AppId or TenantId, so whoever creates them must assign both before
        /// any Graph call reads GraphClient.
        /// </summary>
        private InteractiveBrowserCredential credential;
        private GraphServiceClient graphClient;
        private string groupName;
        private List<Group> groupsResult;
        private Group selectedGroup;
        private string groupObjectId;
        /// <summary>
        /// The four member counts start at zero until assigned, so a group that has not been loaded
        /// looks the same as an empty group if only these values are read.
        /// </summary>
        private int groupMemberGroupCount;
        private int groupMemberUserCount;
        private int groupMemberDeviceCount;
        private int groupMemberTransitiveCount;
        private string groupType;
        private string groupDescription;
        private string[] addMemberTypeSource;
        private bool addMemberTypeComboEnabled;
        private DataTable groupTable;
        private string addIsRunning;
        private string placeholderVisibility;
        private bool duplicatesEnabled;
        /// <summary>
        /// Every setter follows the same order: store the field, then notify. Handlers usually read
        /// the getter while handling the event, so notifying first would hand them the old value.
        /// </summary>
        public string AppId
        {
            get { return appId; }
            set
            {
                appId = value;

                // There is no equality check, so assigning the value the property already holds
                // still raises PropertyChanged. For example, setting AppId to the same text twice
                // produces two events and two refreshes of any bound control.
                NotifyPropertyChanged(nameof(AppId));
            }
        }
        public string TenantId
        {
            get { return tenantId; }
            set
            {
                tenantId = value;

                NotifyPropertyChanged(nameof(TenantId));
            }
        }
        public double ProgressBar
        {
            get { return progressBar; }
            set
            {
                progressBar = value;

                NotifyPropertyChanged(nameof(ProgressBar));
            }
        }
        public string StatusText
        {
            get { return statusText; }
            set
            {
                statusText = value;

                NotifyPropertyChanged(nameof(StatusText));
            }
        }
        public string StatusColour
        {
            get { return statusColour; }
            set
            {
                statusColour = value;

                NotifyPropertyChanged(nameof(StatusColour));
            }
        }
        public string GroupStatusText
        {
            get { return groupStatusText; }
            set
            {
                groupStatusText = value;

                NotifyPropertyChanged(nameof(GroupStatusText));
            }
        }
        public string GroupStatusColour
        {
            get { return groupStatusColour; }
            set
            {
                groupStatusColour = value;

                NotifyPropertyChanged(nameof(GroupStatusColour));
            }
        }
        /// <summary>
        /// The event fires only when a new list reference is assigned. Adding to or removing from
        /// the current list leaves bound views unaware until GroupList is reassigned, even to the
        /// same list.
        /// </summary>
        public List<string> GroupList
        {
            get { return groupList; }
            set
            {
                groupList = value;

                NotifyPropertyChanged(nameof(GroupList));
            }
        }
        public InteractiveBrowserCredential Credential
        {
            get { return credential; }
            set
            {
                credential = value;

                NotifyPropertyChanged(nameof(Credential));
            }
        }
        public GraphServiceClient GraphClient
        {
            get { return graphClient; }
            set
            {
                graphClient = value;

                NotifyPropertyChanged(nameof(GraphClient));
            }
        }

        public string GroupName
        {
            get { return groupName; }
            set
            {
                groupName = value;

                NotifyPropertyChanged(nameof(GroupName));
            }
        }
        public List<Group> GroupsResult
        {
            get { return groupsResult; }
            set
            {
                groupsResult = value;

                NotifyPropertyChanged(nameof(GroupsResult));
            }
        }
        /// <summary>
        /// Setting the selected group does not fill GroupObjectId, GroupType, GroupDescription or
        /// the member counts. Those are independent properties and must be set separately to stay
        /// consistent with it.
        /// </summary>
        public Group SelectedGroup
        {
            get { return selectedGroup; }
            set
            {
                selectedGroup = value;

                NotifyPropertyChanged(nameof(SelectedGroup));
            }
        }
        public string GroupObjectId
        {
            get { return groupObjectId; }
            set
            {
                groupObjectId = value;

                NotifyPropertyChanged(nameof(GroupObjectId));
            }
        }
        public int GroupMemberGroupCount
        {
            get { return groupMemberGroupCount; }
            set
            {
                groupMemberGroupCount = value;

                NotifyPropertyChanged(nameof(GroupMemberGroupCount));
            }
        }
        public int GroupMemberUserCount
        {
            get { return groupMemberUserCount; }
            set
            {
                groupMemberUserCount = value;

                NotifyPropertyChanged(nameof(GroupMemberUserCount));
            }
        }
        public int GroupMemberDeviceCount
        {
            get { return groupMemberDeviceCount; }
            set
            {
                groupMemberDeviceCount = value;

                NotifyPropertyChanged(nameof(GroupMemberDeviceCount));
            }
        }
        public int GroupMemberTransitiveCount
        {
            get { return groupMemberTransitiveCount; }
            set
            {
                groupMemberTransitiveCount = value;

                NotifyPropertyChanged(nameof(GroupMemberTransitiveCount));
            }
        }
        public string GroupType
        {
            get { return groupType; }
            set
            {
                groupType = value;

                NotifyPropertyChanged(nameof(GroupType));
            }
        }
        public string GroupDescription
        {
            get { return groupDescription; }
            set
            {
                groupDescription = value;

                NotifyPropertyChanged(nameof(GroupDescription));
            }
        }
        /// <summary>
        /// As with the lists, replacing an element of the current array raises nothing; only
        /// assigning a whole array is announced.
        /// </summary>
        public string[] AddMemberTypeSource
        {
            get { return addMemberTypeSource; }
            set
            {
                addMemberTypeSource = value;

                NotifyPropertyChanged(nameof(AddMemberTypeSource));
            }
        }
        public bool AddMemberTypeComboEnabled
        {
            get { return addMemberTypeComboEnabled; }
            set
            {
                addMemberTypeComboEnabled = value;

                NotifyPropertyChanged(nameof(AddMemberTypeComboEnabled));
            }
        }
        /// <summary>
        /// Edits to rows or columns of the current table raise the DataTable's own events, not this
        /// PropertyChanged. Assigning a new table is the only way this class announces a change of
        /// table.
        /// </summary>
        public DataTable GroupTable
        {
            get { return groupTable; }
            set
            {
                groupTable = value;

                NotifyPropertyChanged(nameof(GroupTable));
            }
        }
        public string AddIsRunning
        {
            get { return addIsRunning; }
            set
            {
                addIsRunning = value;

                NotifyPropertyChanged(nameof(AddIsRunning));
            }
        }
        public string PlaceholderVisibility
        {
            get { return placeholderVisibility; }
            set
            {
                placeholderVisibility = value;

                NotifyPropertyChanged(nameof(PlaceholderVisibility));
            }
        }
        public bool DuplicatesEnabled
        {
            get { return duplicatesEnabled; }
            set
            {
                duplicatesEnabled = value;

                NotifyPropertyChanged(nameof(DuplicatesEnabled));
            }
        }

        /// <summary>
        /// This is null while no handler is attached, for example before the window binds to this
        /// instance.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string property)
        {
            // The null check avoids a NullReferenceException when a setter runs with no
            // subscribers. Properties can therefore be assigned during start-up, before any
            // binding exists.
            if (PropertyChanged != null)
            {
                // The sender is this instance, and the name comes from nameof in each setter.
                // Renaming a property therefore keeps the reported name in step with the property
                // that bindings look up.
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
