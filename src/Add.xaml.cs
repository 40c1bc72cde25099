/*
 * Resolves a pasted list of user or device names to directory object IDs through Microsoft Graph,
 * adds them as members of the group chosen in the search dialog, and reports each entry's outcome
 * in a results table. The constructor loads the app and tenant IDs from the current user's
 * registry and signs in only when both are present and well formed. AddMembers_Click works in two
 * stages for the chosen member type: batched lookups of up to 20 names fill a status list, then
 * batched group patches of up to 20 move Pending rows to Success or Faulted. The Graph client, the
 * selected group, the results table and the progress and status fields are shared through
 * App.Context, and GetAADGroupCounts refreshes the group's member counts there.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Azure_AD_Group_Bulk_Add;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Microsoft.Graph.Models.ODataErrors;
using Microsoft.Kiota.Abstractions;
using Microsoft.Win32;
using Wpf.Ui.Controls;
using Group = Microsoft.Graph.Models.Group;
using Application = System.Windows.Application;

namespace Azure_AD_Group_Bulk_Add
{
    /// <summary>
    /// Interaction logic for Add.xaml
    /// </summary>
    public partial class Add : UiPage
    {
        /// <summary>
        /// Holds the most recently constructed page. The constructor assigns it, so it stays null
        /// until an Add page has been created.
        /// </summary>
        public static Add AddPage;
        public Add()
        {
            InitializeComponent();
            // Bindings in the page's XAML then resolve against the shared App.Context object,
            // which the rest of this class writes status, progress and results into.
            DataContext = App.Context; //Set DataContext

            AddPage = this;

            // Add Paste command binding to the RichTextBox
            var pasteCommandBinding = new CommandBinding(ApplicationCommands.Paste, OnPaste, OnCanExecutePaste);
            // Routes Paste commands on the control named RichTextBox to OnPaste, and
            // OnCanExecutePaste decides whether paste is offered at all.
            RichTextBox.CommandBindings.Add(pasteCommandBinding);

            // Opens the app's settings key under HKEY_CURRENT_USER. OpenSubKey returns null when
            // the key does not exist, which leads to the else branch, and the using block disposes
            // the key handle on every exit path, including the early returns.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\SeldeVo\AzureADGroupBulkAdd"))
            {
                if (key != null)
                {
                    string[] valueNames = key.GetValueNames();
                    // Empty defaults keep both variables assigned when a value is absent; each one
                    // is only length-checked when its value name was found.
                    string appId = "";
                    string tenantId = "";
                    if (valueNames.Contains("AppId"))
                    {
                        // The value is copied into App.Context before it is validated, so a
                        // malformed ID is still kept in the context while the warning below is
                        // shown.
                        appId = key.GetValue("AppId")!.ToString();
                        App.Context.AppId = appId;
                    }
                    if (valueNames.Contains("TenantId"))
                    {
                        tenantId = key.GetValue("TenantId")!.ToString();
                        App.Context.TenantId = tenantId;
                    }

                    // Both IDs are expected in the 36-character GUID text form of 8-4-4-4-12 hex
                    // digits with hyphens. The checks run in a fixed order (bad app ID, bad tenant
                    // ID, missing app ID, missing tenant ID) and each returns early, so only the
                    // first problem found is reported and App.SignIn is skipped.
                    if (valueNames.Contains("AppId") && appId.Length != 36)
                    {
                        InfoBar_StartUp.Title = "Invalid Azure app Id";
                        InfoBar_StartUp.Message = "Please provide a valid Azure app Id in the Settings page.";
                        InfoBar_StartUp.Severity = InfoBarSeverity.Warning;
                        InfoBar_StartUp.IsOpen = true;
                        return;
                    }

                    if (valueNames.Contains("TenantId") && tenantId.Length != 36)
                    {
                        InfoBar_StartUp.Title = "Invalid Tenant Id";
                        InfoBar_StartUp.Message = "Please provide a valid Tenant Id in the Settings page.";
                        InfoBar_StartUp.Severity = InfoBarSeverity.Warning;
                        InfoBar_StartUp.IsOpen = true;
                        return;
                    }

                    // Reached only when every value that is present has the right length; a
                    // missing value is reported here, with the app ID checked before the tenant
                    // ID.
                    if (!valueNames.Contains("AppId"))
                    {
                        InfoBar_StartUp.Title = "Azure app Id required";
                        InfoBar_StartUp.Message = "Please go to the Settings page and add the required information.";
                        InfoBar_StartUp.Severity = InfoBarSeverity.Warning;
                        InfoBar_StartUp.IsOpen = true;
                        return;
                    }

                    if (!valueNames.Contains("TenantId"))
                    {
                        InfoBar_StartUp.Title = "Azure Tenant Id required";
                        InfoBar_StartUp.Message = "Please go to the Settings page and add the required information.";
                        InfoBar_StartUp.Severity = InfoBarSeverity.Warning;
                        InfoBar_StartUp.IsOpen = true;
                        return;
                    }

                }
                else
                {
                    // With no settings key at all, both IDs are reported as required in a single
                    // warning and sign-in is skipped.
                    InfoBar_StartUp.Title = "Azure app Id and Tenant Id required";
                    InfoBar_StartUp.Message = "Please go to the Settings page and add the required information.";
                    InfoBar_StartUp.Severity = InfoBarSeverity.Warning;
                    InfoBar_StartUp.IsOpen = true;
                    return;
                }
            }
            // Reached only when the key exists and both AppId and TenantId are present and 36
            // characters long.
            App.SignIn();
        }

        /// <summary>
        /// Handles the Paste command bound in the constructor. It reads only the plain-text
        /// clipboard format, so formatting from the source is dropped, and it falls back to an
        /// empty string when no text is available.
        /// </summary>
        private static void OnPaste(object sender, ExecutedRoutedEventArgs e)
        {
            if (!(sender is RichTextBox richTextBox)) return;

            var dataObject = Clipboard.GetDataObject();
            if (dataObject == null) return;

            var text = dataObject.GetData(DataFormats.Text) as string ?? string.Empty;
            // Inserts at the end of the document rather than at the caret, so pasted names are
            // appended after the existing content. Setting Handled stops the RichTextBox's
            // built-in paste from inserting the clipboard a second time.
            richTextBox.Document.ContentEnd.InsertTextInRun(text);
            e.Handled = true;
        }

        /// <summary>
        /// Paste is offered only when the target is a RichTextBox that is enabled; any other target
        /// gets CanExecute false.
        /// </summary>
        private static void OnCanExecutePaste(object target, CanExecuteRoutedEventArgs args)
        {
            var richTextBox = target as RichTextBox;
            args.CanExecute = false; // Block the operation
            if (richTextBox != null)
            {
                args.CanExecute = richTextBox.IsEnabled;
            }
        }

        /// <summary>
        /// Opens the group search dialog. Setting GroupList to null first discards the members
        /// cached for a previously chosen group, and the group status is reset to Ready in white.
        /// </summary>
        private void Search_Click(object sender, RoutedEventArgs e)
        {
            // Clear the already cached group members
            App.Context.GroupList = null;
            App.Context.GroupStatusText = "Ready";
            App.Context.GroupStatusColour = "White";
            // Open the search window
            var searchWindow = new SearchWindow
            {
                ShowInTaskbar = false,
                Owner = Application.Current.MainWindow
            };
            // ShowDialog blocks until the search window closes. Making the main window its owner
            // keeps the dialog above the app, and ShowInTaskbar false keeps it out of the taskbar.
            searchWindow.ShowDialog();
        }

        /// <summary>
        /// Runs the whole bulk add for the chosen member type. The string flag AddIsRunning is set
        /// to Yes when a run starts and back to No on the batch-post error returns and at the end
        /// of each branch; while it reads Yes, another click does nothing.
        /// </summary>
        private async void AddMembers_Click(object sender, RoutedEventArgs e)
        {
            // Get the list of members to add
            var inputText = new TextRange(AddMembersBox.ContentStart, AddMembersBox.ContentEnd).Text;

            // A run needs non-blank input, a non-empty group name, a selected member type and no
            // run already in progress. If any of these is missing, nothing happens except the
            // member-type prompt at the end of this method.
            if (inputText.Trim().Length > 0 && GroupNameBox.Text.Length > 0 && AddMemberTypeCombo.SelectedIndex >= 0 && App.Context.AddIsRunning != "Yes")
            {
                App.Context.AddIsRunning = "Yes";
                // Get a reference to the GraphServiceClient
                GraphServiceClient graphClient = App.Context.GraphClient;
                // Splits on CRLF before the single CR and LF separators, trims each line and
                // removes repeats. For example, the input "alice\r\n bob \n\nalice" yields the two
                // names alice and bob. Distinct runs after trimming and compares case-sensitively.
                List<string> membersToAdd = inputText.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).Distinct().ToList();

                // Clear the DataTable
                if (App.Context.GroupTable != null)
                {
                    // Empties the previous run's table; a new table is assigned to GroupTable once
                    // the lookups finish.
                    App.Context.GroupTable.Clear();
                }

                // The member type is chosen by comparing the selected item's string form with
                // "User" or "Device". The two branches run in parallel and differ mainly in the
                // Graph collection queried and the fields kept.
                if (AddMemberTypeCombo.SelectedItem.ToString() == "User")
                {
                    // i counts the input names processed so far. It advances by exactly one for
                    // each original name in a batch, whether that lookup succeeded, faulted or was
                    // expanded into duplicates, so Skip(i) lands on the next unprocessed name.
                    int i = 0;
                    App.Context.ProgressBar = 0;
                    App.Context.StatusText = $"Translating friendly names to object Ids...{i} of {membersToAdd.Count}";
                    App.Context.StatusColour = "White";
                    List<userObject> users = new List<userObject>();
                    userObject userObject;
                    do
                    {
                        // Create a new batch request
                        BatchRequestContentCollection batchRequestContent = new BatchRequestContentCollection(graphClient);
                        // Takes up to 20 names per Graph batch. For 45 names the loop sends
                        // batches covering names 0-19, 20-39 and 40-44, and it exits when i
                        // reaches 45.
                        IEnumerable<string> batch = membersToAdd.Skip(i).Take(20);
                        List<userObject> batchUsers = new List<userObject>();

                        // For each UPN in the request batch add it to the batch
                        foreach (string member in batch)
                        {
                            userObject = new userObject();
                            userObject.providedName = member;
                            // Single quotes are doubled because the name is placed inside an OData
                            // string literal. # is percent-encoded because it would otherwise
                            // start a URL fragment and cut the filter off.
                            string cleanedMember = member.Replace("'","''").Replace("#", "%23");
                            var userRequest = graphClient.Users.ToGetRequestInformation(requestConfiguration =>
                            {
                                // One name can match on display name, user principal name or mail.
                                // A name that matches more than one user is handled as a duplicate
                                // below.
                                requestConfiguration.QueryParameters.Filter = $"displayName eq '{cleanedMember}' OR userPrincipalName eq '{cleanedMember}' OR mail eq '{cleanedMember}'";
                                requestConfiguration.QueryParameters.Select = new string[] { "id", "displayName", "userPrincipalName" };
                            });
                            // The step ID returned by the batch is kept on the object so its
                            // response and status code can be found after the batch is posted.
                            userObject.requestId = await batchRequestContent.AddBatchRequestStepAsync(userRequest);
                            batchUsers.Add(userObject);
                        }

                        // Post the batch request
                        BatchResponseContentCollection returnedResponse;
                        Dictionary<string, HttpStatusCode> statusCodes;
                        try
                        {
                            // Posting sends every lookup step of this batch in one HTTP call. The
                            // status-code map is keyed by the same step IDs that are stored on
                            // each userObject.
                            returnedResponse = await graphClient.Batch.PostAsync(batchRequestContent);
                            statusCodes = await returnedResponse.GetResponsesStatusCodesAsync();
                        }
                        catch (ODataError exception)
                        {
                            // A failure to post any batch abandons the whole run. Users resolved
                            // in earlier batches are not added, the progress bar resets and the
                            // running flag is cleared so the button works again.
                            App.Context.StatusText = $"Failed to post batch request. ODataError: {exception.Error.Code} ({exception.Error.Message})";
                            App.Context.StatusColour = "Red";
                            App.Context.ProgressBar = 0;
                            App.Context.AddIsRunning = "No";
                            return;
                        }
                        catch (ServiceException exception)
                        {
                            App.Context.StatusText = $"Failed to post batch request. ServiceException: {exception.ResponseStatusCode} ({exception.Message})";
                            App.Context.StatusColour = "Red";
                            App.Context.ProgressBar = 0;
                            App.Context.AddIsRunning = "No";
                            return;
                        }
                        catch (Exception exception)
                        {
                            App.Context.StatusText = $"Failed to post batch request. Exception: {exception.Message}";
                            App.Context.StatusColour = "Red";
                            App.Context.ProgressBar = 0;
                            App.Context.AddIsRunning = "No";
                            return;
                        }
                        // Iterates over a snapshot copy because the duplicate expansion below adds
                        // entries to batchUsers and removes them from it. Entries appended during
                        // the loop are not visited, so they neither advance i nor get looked up
                        // again.
                        foreach (var user in batchUsers.ToList())
                        { 
                            UserCollectionResponse userResponse = null;
                            // Each catch marks only this user as faulted, logs the detail to the
                            // console, counts the user as processed and moves on, so one bad
                            // response does not stop the rest of the batch.
                            try
                            {
                                userResponse = await returnedResponse.GetResponseByIdAsync<UserCollectionResponse>(user.requestId);
                            }
                            catch (ServiceException exception)
                            {
                                user.statusCode = $"Faulted: {exception.ResponseStatusCode}";
                                Console.WriteLine($"Failed to get response for user {user.providedName}. ServiceException: {exception.ResponseStatusCode} ({exception.Message}");
                                i++;
                                continue;
                            }
                            catch (ApiException exception)
                            {
                                user.statusCode = $"Faulted: {exception.ResponseStatusCode}";
                                Console.WriteLine($"Failed to get response for user {user.providedName}. ApiException: {exception.ResponseStatusCode} ({exception.Message}");
                                i++;
                                continue;
                            }
                            catch (Exception exception)
                            {
                                user.statusCode = $"Faulted: {exception.Message}";
                                Console.WriteLine($"Failed to get response for user {user.providedName}. Exception: {exception.Message}");
                                i++;
                                continue;
                            }
                            if (userResponse != null)
                            {
                                // Exactly one match is the normal case that leads to adding the
                                // user.
                                if (userResponse.Value.Count == 1)
                                {
                                    // When the step ID is absent, FirstOrDefault yields a default
                                    // pair whose Value is 0. That value is not OK, so such a user
                                    // is not marked for adding.
                                    var foundUsers = statusCodes.Where(x => x.Key == user.requestId);
                                    if (foundUsers.FirstOrDefault().Value == HttpStatusCode.OK)
                                    {
                                        // Update the user object with the found user information
                                        Microsoft.Graph.Models.User returnedUser = userResponse.Value.FirstOrDefault();
                                        user.id = returnedUser.Id;
                                        user.displayName = returnedUser.DisplayName;
                                        user.userPrincipalName = returnedUser.UserPrincipalName;
                                        // HttpStatusCode.OK becomes the string "OK" here. The
                                        // table-building step turns that exact string into
                                        // "Pending", which is the status that marks a user for
                                        // adding.
                                        user.statusCode = foundUsers.FirstOrDefault().Value.ToString();
                                    }
                                    else
                                    {
                                        // Any other step status is stored by its enum name, for
                                        // example "Forbidden". Such rows appear in the table but
                                        // are not added, and they fall into none of the summary
                                        // counts.
                                        user.statusCode = foundUsers.FirstOrDefault().Value.ToString();
                                    }
                                }
                                else if (userResponse.Value.Count > 1)
                                {
                                    // If found multiple users, add them to the list as a new object for reporting purposes but do not add them to the group
                                    if (!App.Context.DuplicatesEnabled)
                                    {
                                        // With duplicates disabled, each match is only written to
                                        // the console and the entered name is reported once as
                                        // "Duplicate", so none of the matching users is added.
                                        foreach (Microsoft.Graph.Models.User duplicate in userResponse.Value)
                                        {
                                            Console.WriteLine($"Duplicate: {duplicate.DisplayName}  | {duplicate.Id}");
                                        }
                                        user.statusCode = "Duplicate";
                                    }
                                    else
                                    {
                                        // With duplicates enabled, each match becomes its own
                                        // entry that carries the originally provided name and the
                                        // status "OK", and the ambiguous original entry is
                                        // removed. A name that matches three users therefore
                                        // yields three rows, and each of them is later added to
                                        // the group.
                                        var duplicateUsers = statusCodes.Where(x => x.Key == user.requestId);
                                        if (duplicateUsers.FirstOrDefault().Value == HttpStatusCode.OK)
                                        {
                                            foreach (Microsoft.Graph.Models.User duplicate in userResponse.Value)
                                            {
                                                // Add the duplicate to the batch so it gets added to the group
                                                userObject = new userObject();
                                                userObject.id = duplicate.Id;
                                                userObject.providedName = user.providedName;
                                                userObject.displayName = duplicate.DisplayName;
                                                userObject.userPrincipalName = duplicate.UserPrincipalName;
                                                userObject.statusCode = duplicateUsers.FirstOrDefault().Value.ToString();
                                                batchUsers.Add(userObject);
                                            }
                                            // Remove the duplicate user from the list
                                            batchUsers.Remove(user);
                                        }
                                        else
                                        {
                                            user.statusCode = duplicateUsers.FirstOrDefault().Value.ToString();
                                        }
                                    }
                                }
                                else
                                {
                                    // No users found and add them to the list without an ObjectId for reporting purposes but do not add them to the group
                                    user.statusCode = "Not found";
                                }
                            }
                            else
                            {
                                // A null deserialized response is reported as "Null object" and
                                // counted separately in the summary as Nulls.
                                user.statusCode = "Null object";
                            }

                            i++;
                            // Progress is the fraction of all entered names processed, not of this
                            // batch alone: after 7 of 20 names the bar shows 35.
                            App.Context.ProgressBar = ((double)i / membersToAdd.Count) * 100;
                            App.Context.StatusText = $"Translating friendly names to object Ids...{i} of {membersToAdd.Count}";

                        } // End of foreach users from batch

                        // Add the users to the list
                        users.AddRange(batchUsers);

                        // Clears the references to this batch's response and status codes before
                        // the loop builds the next batch.
                        returnedResponse = null;
                        statusCodes = null;
                    } while (i < membersToAdd.Count);

                    // Update the status
                    App.Context.StatusText = $"Found {users.Count} users.";
                    // users.Count counts every entry, including not-found and faulted ones and
                    // each expanded duplicate, so it can differ from the number of names entered.
                    App.Context.StatusColour = "White";

                    // Data table to display the final results
                    DataTable dataTable = new DataTable();
                    // These column names are the keys used by the row updates and the Select
                    // filters below. ObjectId in particular is how the results of adding are
                    // written back to rows.
                    dataTable.Columns.Add("ProvidedName");
                    dataTable.Columns.Add("DisplayName");
                    dataTable.Columns.Add("Status");
                    dataTable.Columns.Add("UserPrincipalName");
                    dataTable.Columns.Add("ObjectId");

                    foreach (var member in users)
                    {
                        if(member.statusCode == "OK")
                        {
                            // Only users that resolved to a single match, or expanded duplicates,
                            // reach this step with "OK". Renaming the status to "Pending" marks
                            // them for the add stage, and a Pending count in the final summary
                            // means that a row was never updated after adding.
                            member.statusCode = "Pending";
                        }
                        var row = dataTable.NewRow();
                        row["ProvidedName"] = member.providedName;
                        row["DisplayName"] = member.displayName;
                        row["ObjectId"] = member.id;
                        row["UserPrincipalName"] = member.userPrincipalName;
                        row["Status"] = member.statusCode;
                        dataTable.Rows.Add(row);
                    }
                    // Publishing the table before adding lets the lookup results show at once.
                    // Rows of this same table are then updated in place as members are added.
                    App.Context.GroupTable = dataTable;

                    // Add valid users to the group
                    i = 0;

                    // Filter users to only send to add for status == pending
                    List<userObject> usersToAdd = users.Where(d => d.statusCode == "Pending").ToList();

                    // The add stage reuses i, now counting the pending users handled, and reports
                    // against usersToAdd.Count instead of the number of names.
                    App.Context.StatusText = $"Adding members to group...{i} of {usersToAdd.Count}";
                    App.Context.StatusColour = "White";
                    do
                    {
                        // Add the members in the usersToAdd list in batches of 20 (as dictated by MS docs)
                        IEnumerable<userObject> batch = usersToAdd.Skip(i).Take(20);
                        List<string> members = new List<string>();

                        // Create the request for the batch
                        foreach (userObject member in batch)
                        {
                            // member.id is the object ID found during lookup; the v1.0
                            // directoryObjects URL form serves users and devices alike.
                            members.Add($"https://graph.microsoft.com/v1.0/directoryObjects/{member.id}");
                        }

                        // Define the request body to assign the membership of the group
                        Group group = new Group
                        {
                            AdditionalData = new Dictionary<string, object>()
                                {
                                    { "members@odata.bind", members }
                                }
                        };

                        try
                        {
                            // Sends the whole batch as one PATCH on the group picked in the search
                            // dialog. An ODataError from this call leads to the per-member retry
                            // below.
                            await graphClient.Groups[App.Context.SelectedGroup.Id].PatchAsync(group);
                        }
                        catch (ODataError exception)
                        {
                            // The batch failed, rerun each user one at a time to log individual errors
                            Console.WriteLine($"Batch faulted: {exception.Error.Code} - {exception.Error.Message}");

                            // Run each member individually
                            foreach (userObject member in batch)
                            {
                                // A ReferenceCreate carrying an @odata.id is the body for adding a
                                // single member through the members $ref endpoint, so each outcome
                                // can be tied to one member.
                                ReferenceCreate requestBody = new ReferenceCreate
                                {
                                    OdataId = $"https://graph.microsoft.com/v1.0/directoryObjects/{member.id}"
                                };

                                try
                                {
                                    await graphClient.Groups[App.Context.SelectedGroup.Id].Members.Ref.PostAsync(requestBody);
                                    var row = dataTable.Select($"ObjectId = '{member.id}'");
                                    if (row != null)
                                    {
                                        row[0]["Status"] = "Success";
                                    }
                                }
                                catch (ODataError memberException)
                                {
                                    var row = dataTable.Select($"ObjectId = '{member.id}'");
                                    if (row != null)
                                    {
                                        // The Graph error code is wrapped as "Faulted (code)", and
                                        // the summary counts it through the Faulted* pattern.
                                        row[0]["Status"] = $"Faulted ({memberException.Error.Code})";
                                    }
                                }
                                catch (Exception memberException)
                                {
                                    var row = dataTable.Select($"ObjectId = '{member.id}'");
                                    if (row != null)
                                    {
                                        row[0]["Status"] = $"Faulted ({memberException.Message})";
                                    }
                                }

                                // i advances once for each member tried, so progress moves even
                                // when individual adds fail.
                                i++;
                                App.Context.ProgressBar = ((double)i / usersToAdd.Count) * 100;
                                App.Context.StatusText = $"Adding members to group...{i} of {usersToAdd.Count}";
                            }
                        }
                        catch (Exception exception)
                        {
                            // Any other failure of the PATCH turns the status red and skips ahead
                            // by 20. In a do-while, continue jumps to the while test, so the loop
                            // ends once i passes the number of pending users, and the rows of that
                            // batch keep their Pending status.
                            App.Context.StatusText = $"Failed to post the batch request: {exception.Message}";
                            App.Context.StatusColour = "Red";
                            i += 20;
                            App.Context.ProgressBar = ((double)i / usersToAdd.Count) * 100;
                            continue;
                        }
                        // The batch succeeded, update the list for the user reporting
                        foreach (userObject member in batch)
                        {
                            // Each batch member's row is found by ObjectId and set to Success, and
                            // i and the progress text advance once per member.
                            var row = dataTable.Select($"ObjectId = '{member.id}'");
                            if (row != null)
                            {
                                row[0]["Status"] = "Success";
                            }
                            i++;
                            App.Context.ProgressBar = ((double)i / usersToAdd.Count) * 100;
                            App.Context.StatusText = $"Adding members to group...{i} of {usersToAdd.Count}";
                        }

                    } while (i < usersToAdd.Count);
                    // Add up the status counts for reporting
                    int successCount = dataTable.Select("Status = 'Success'").Count();
                    // Each count is a row filter over the results table's Status column; exact
                    // matches pick out the fixed status strings set earlier.
                    int notFoundCount = dataTable.Select("Status = 'Not found'").Count();
                    int pendingCount = dataTable.Select("Status = 'Pending'").Count();
                    int duplicateCount = dataTable.Select("Status = 'Duplicate'").Count();
                    int nullCount = dataTable.Select("Status = 'Null object'").Count();
                    // The trailing * in LIKE 'Faulted*' matches both the "Faulted: ..." statuses
                    // from lookup and the "Faulted (...)" statuses from adding.
                    int faultedCount = dataTable.Select("Status LIKE 'Faulted*'").Count();
                    string text = "";
                    // Only non-zero categories are included, each followed by two spaces. With 18
                    // added and 2 not found, the text is "Success: 18  Not found: 2  ".
                    if (successCount > 0)
                    {
                        text = text + $"Success: {successCount}  ";
                    }
                    if (notFoundCount > 0)
                    {
                        text = text + $"Not found: {notFoundCount}  ";
                    }
                    if (duplicateCount > 0)
                    {
                        text = text + $"Duplicate: {duplicateCount}  ";
                    }
                    if (faultedCount > 0)
                    {
                        text = text + $"Faulted: {faultedCount}  ";
                    }
                    if (pendingCount > 0)
                    {
                        text = text + $"Pending: {pendingCount}  ";
                    }
                    if (nullCount > 0)
                    {
                        text = text + $"Nulls: {nullCount}  ";
                    }
                    App.Context.StatusText = text;
                    App.Context.StatusColour = "White";
                    App.Context.ProgressBar = 100;
                    // The running flag is cleared before the count refreshes below, so a new run
                    // can start while those refreshes are still pending.
                    App.Context.AddIsRunning = "No";

                    // Update the group member counts
                    await Task.Delay(TimeSpan.FromSeconds(5));
                    // Counts are refreshed 5, 15, 30 and 50 seconds after the run ends.
                    // GetAADGroupCounts is async void and is not awaited, so each refresh runs on
                    // its own and only the delays are awaited.
                    GetAADGroupCounts();
                    await Task.Delay(TimeSpan.FromSeconds(10));
                    GetAADGroupCounts();
                    await Task.Delay(TimeSpan.FromSeconds(15));
                    GetAADGroupCounts();
                    await Task.Delay(TimeSpan.FromSeconds(20));
                    GetAADGroupCounts();
                }
                else if (AddMemberTypeCombo.SelectedItem.ToString() == "Device")
                {
                    // Mirrors the user branch, but it matches devices by display name only and
                    // keeps the device ID and operating system. i again counts the input names
                    // processed.
                    int i = 0;
                    App.Context.ProgressBar = 0;
                    App.Context.StatusText = $"Translating friendly names to object Ids...{i} of {membersToAdd.Count}";
                    App.Context.StatusColour = "White";
                    List<deviceObject> devices = new List<deviceObject>();
                    deviceObject deviceObject;
                    do
                    {
                        // Create a new batch request
                        BatchRequestContentCollection batchRequestContent = new BatchRequestContentCollection(graphClient);
                        IEnumerable<string> batch = membersToAdd.Skip(i).Take(20);
                        List<deviceObject> batchDevices = new List<deviceObject>();

                        // For each UPN in the request batch add it to the batch
                        foreach (string member in batch)
                        {
                            deviceObject = new deviceObject();
                            // The entered name is kept as displayName until a single match
                            // overwrites it with the name Graph returns. Devices have no separate
                            // provided-name field, so the table shows the returned name for
                            // resolved devices.
                            deviceObject.displayName = member;
                            // Uses the same escaping as for users: doubled single quotes for the
                            // OData literal and %23 for # in the URL.
                            string cleanedMember = member.Replace("'", "''").Replace("#", "%23");
                            var deviceRequest = graphClient.Devices.ToGetRequestInformation(requestConfiguration =>
                            {
                                // Searches for an exact display-name match only, unlike users, who
                                // are also matched on principal name and mail.
                                requestConfiguration.QueryParameters.Filter = $"displayName eq '{cleanedMember}'";
                                requestConfiguration.QueryParameters.Select = new string[] { "id", "displayName", "deviceId", "operatingSystem" };
                            });
                            deviceObject.requestId = await batchRequestContent.AddBatchRequestStepAsync(deviceRequest);
                            batchDevices.Add(deviceObject);
                        }

                        // Post the batch request
                        BatchResponseContentCollection returnedResponse;
                        Dictionary<string, HttpStatusCode> statusCodes;
                        try
                        {
                            // As with users, a failed batch post ends the run before any device is
                            // added.
                            returnedResponse = await graphClient.Batch.PostAsync(batchRequestContent);
                            statusCodes = await returnedResponse.GetResponsesStatusCodesAsync();
                        }
                        catch (ODataError exception)
                        {
                            App.Context.StatusText = $"Failed to post batch request. ODataError: {exception.Error.Code} ({exception.Error.Message})";
                            App.Context.StatusColour = "Red";
                            App.Context.ProgressBar = 0;
                            App.Context.AddIsRunning = "No";
                            return;
                        }
                        catch (ServiceException exception)
                        {
                            App.Context.StatusText = $"Failed to post batch request. ServiceException: {exception.ResponseStatusCode} ({exception.Message})";
                            App.Context.StatusColour = "Red";
                            App.Context.ProgressBar = 0;
                            App.Context.AddIsRunning = "No";
                            return;
                        }
                        catch (Exception exception)
                        {
                            App.Context.StatusText = $"Failed to post batch request. Exception: {exception.Message}";
                            App.Context.StatusColour = "Red";
                            App.Context.ProgressBar = 0;
                            App.Context.AddIsRunning = "No";
                            return;
                        }
                        // As in the user branch, iterating over a snapshot keeps expanded
                        // duplicate entries from being visited or counted again.
                        foreach (var device in batchDevices.ToList())
                        {
                            DeviceCollectionResponse deviceResponse;
                            try
                            {
                                // A lookup error for one device marks only that device as faulted
                                // and counts it as processed.
                                deviceResponse = await returnedResponse.GetResponseByIdAsync<DeviceCollectionResponse>(device.requestId);
                            }
                            catch (ServiceException exception)
                            {
                                device.statusCode = $"Faulted: {exception.ResponseStatusCode}";
                                Console.WriteLine($"Failed to get response for device {device.displayName}. ServiceException: {exception.ResponseStatusCode} ({exception.Message}");
                                i++;
                                continue;
                            }
                            catch (ApiException exception)
                            {
                                device.statusCode = $"Faulted: {exception.ResponseStatusCode}";
                                Console.WriteLine($"Failed to get response for device {device.displayName}. ApiException: {exception.ResponseStatusCode} ({exception.Message}");
                                i++;
                                continue;
                            }
                            catch (Exception exception)
                            {
                                device.statusCode = $"Faulted: {exception.Message}";
                                Console.WriteLine($"Failed to get response for device {device.displayName}. Exception: {exception.Message}");
                                i++;
                                continue;
                            }
                            if (deviceResponse != null)
                            {
                                if (deviceResponse.Value.Count == 1)
                                {
                                    var foundDevices = statusCodes.Where(x => x.Key == device.requestId);
                                    // A missing step ID gives a default status of 0, which is not
                                    // OK, so the device is not marked for adding.
                                    if (foundDevices.FirstOrDefault().Value == HttpStatusCode.OK)
                                    {
                                        // Update the device object with the found device information
                                        Microsoft.Graph.Models.Device returnedDevice = deviceResponse.Value.FirstOrDefault();
                                        device.id = returnedDevice.Id;
                                        device.displayName = returnedDevice.DisplayName;
                                        device.deviceId = returnedDevice.DeviceId;
                                        device.operatingSystem = returnedDevice.OperatingSystem;
                                        // Stored as "OK", which the table step turns into
                                        // "Pending".
                                        device.statusCode = foundDevices.FirstOrDefault().Value.ToString();
                                    }
                                    else
                                    {
                                        device.statusCode = foundDevices.FirstOrDefault().Value.ToString();
                                    }
                                }
                                else if (deviceResponse.Value.Count > 1)
                                {
                                    // If found multiple users, add them to the list as a new object for reporting purposes but do not add them to the group
                                    if (!App.Context.DuplicatesEnabled)
                                    {
                                        foreach (Microsoft.Graph.Models.Device duplicate in deviceResponse.Value)
                                        {
                                            Console.WriteLine($"Duplicate: {duplicate.DisplayName}  | {duplicate.Id}");
                                        }
                                        // With duplicates disabled, the matches are only logged
                                        // and the entered name is reported once as Duplicate.
                                        device.statusCode = "Duplicate";
                                    }
                                    else
                                    {
                                        // With duplicates enabled, each matching device becomes
                                        // its own entry with the status "OK" and the ambiguous
                                        // entry is removed, so every device sharing that display
                                        // name is added to the group.
                                        var duplicateDevices = statusCodes.Where(x => x.Key == device.requestId);
                                        if (duplicateDevices.FirstOrDefault().Value == HttpStatusCode.OK)
                                        {
                                            foreach (Microsoft.Graph.Models.Device duplicate in deviceResponse.Value)
                                            {
                                                // Add the duplicate to the batch so it gets added to the group
                                                deviceObject = new deviceObject();
                                                deviceObject.id = duplicate.Id;
                                                deviceObject.displayName = duplicate.DisplayName;
                                                deviceObject.deviceId = duplicate.DeviceId;
                                                deviceObject.operatingSystem = duplicate.OperatingSystem;
                                                deviceObject.statusCode = duplicateDevices.FirstOrDefault().Value.ToString();
                                                batchDevices.Add(deviceObject);
                                            }
                                            // Remove the duplicate user from the list
                                            batchDevices.Remove(device);
                                        }
                                        else
                                        {
                                            device.statusCode = duplicateDevices.FirstOrDefault().Value.ToString();
                                        }
                                    }
                                }
                                else
                                {
                                    // No users found and add them to the list without an ObjectId for reporting purposes but do not add them to the group
                                    device.statusCode = "Not found";
                                }
                            }
                            else
                            {
                                // Reported as "Null object" and counted in the summary's Nulls
                                // category.
                                device.statusCode = "Null object";
                            }

                            i++;
                            // Progress is measured over all entered names: with 10 of 40
                            // processed, the bar shows 25.
                            App.Context.ProgressBar = ((double)i / membersToAdd.Count) * 100;
                            App.Context.StatusText = $"Translating friendly names to object Ids...{i} of {membersToAdd.Count}";

                        } // End of foreach users from batch

                        // Add the users from the batch to the list
                        devices.AddRange(batchDevices);
                    } while (i < membersToAdd.Count);

                    // Update the status
                    App.Context.StatusText = $"Found {devices.Count} devices.";
                    // The count includes not-found and faulted entries and each expanded duplicate
                    // entry.
                    App.Context.StatusColour = "White";

                    // Data table to display the final results
                    DataTable dataTable = new DataTable();
                    // The device table has no provided-name or principal-name column. ObjectId is
                    // again the key used to write the results of adding back to rows.
                    dataTable.Columns.Add("DisplayName");
                    dataTable.Columns.Add("Status");
                    dataTable.Columns.Add("OperatingSystem");
                    dataTable.Columns.Add("ObjectId");

                    foreach (var member in devices)
                    {
                        if(member.statusCode == "OK")
                        {
                            // The same hand-off as for users: "OK" becomes "Pending", the only
                            // status selected for adding.
                            member.statusCode = "Pending";
                        }
                        var row = dataTable.NewRow();
                        row["DisplayName"] = member.displayName;
                        row["ObjectId"] = member.id;
                        row["OperatingSystem"] = member.operatingSystem;
                        row["Status"] = member.statusCode;
                        dataTable.Rows.Add(row);
                    }
                    // Published before adding, so the lookup results show while the add stage
                    // updates the same rows.
                    App.Context.GroupTable = dataTable;

                    // Add valid users to the group
                    i = 0;

                    // Filter users to only send to add for status == pending
                    List<deviceObject> devicesToAdd = devices.Where(d => d.statusCode == "Pending").ToList();

                    // i restarts at zero and now counts the pending devices handled.
                    App.Context.StatusText = $"Adding members to group...{i} of {devicesToAdd.Count}";
                    App.Context.StatusColour = "White";
                    do
                    {
                        // Add the members in the devices list in batches of 20 (as dictated by MS docs)
                        IEnumerable<deviceObject> batch = devicesToAdd.Skip(i).Take(20);
                        List<string> members = new List<string>();

                        // Create the request for the batch
                        foreach (deviceObject member in batch)
                        {
                            // Device object IDs are bound through the same directoryObjects URL
                            // form as users.
                            members.Add($"https://graph.microsoft.com/v1.0/directoryObjects/{member.id}");
                        }

                        // Define the request body to assign the membership of the group
                        Group group = new Group
                        {
                            AdditionalData = new Dictionary<string, object>()
                                {
                                    { "members@odata.bind", members }
                                }
                        };

                        try
                        {
                            // Sends one PATCH per batch of up to 20 devices; an ODataError
                            // switches to adding them one by one.
                            await graphClient.Groups[App.Context.SelectedGroup.Id].PatchAsync(group);
                        }
                        catch (ODataError exception)
                        {
                            // The batch failed, rerun each object one at a time to log individual errors
                            Console.WriteLine($"Batch faulted: {exception.Error.Code} - {exception.Error.Message}");

                            // Run each member individually
                            foreach (deviceObject member in batch)
                            {
                                ReferenceCreate requestBody = new ReferenceCreate
                                {
                                    OdataId = $"https://graph.microsoft.com/v1.0/directoryObjects/{member.id}"
                                };

                                try
                                {
                                    // Adds one device through $ref, so each device's outcome is
                                    // recorded separately.
                                    await graphClient.Groups[App.Context.SelectedGroup.Id].Members.Ref.PostAsync(requestBody);
                                    var row = dataTable.Select($"ObjectId = '{member.id}'");
                                    if (row != null)
                                    {
                                        row[0]["Status"] = "Success";
                                    }
                                }
                                catch (ODataError memberException)
                                {
                                    var row = dataTable.Select($"ObjectId = '{member.id}'");
                                    if (row != null)
                                    {
                                        // Stored as "Faulted (code)" and counted by the summary's
                                        // Faulted* pattern.
                                        row[0]["Status"] = $"Faulted ({memberException.Error.Code})";
                                    }
                                }
                                catch (Exception memberException)
                                {
                                    var row = dataTable.Select($"ObjectId = '{member.id}'");
                                    if (row != null)
                                    {
                                        row[0]["Status"] = $"Faulted ({memberException.Message})";
                                    }
                                }

                                // Advanced once for each device tried, whatever the outcome.
                                i++;
                                App.Context.ProgressBar = ((double)i / devicesToAdd.Count) * 100;
                                App.Context.StatusText = $"Adding members to group...{i} of {devicesToAdd.Count}";
                            }
                        }
                        catch (Exception exception)
                        {
                            App.Context.StatusText = $"Failed to post the batch request: {exception.Message}";
                            App.Context.StatusColour = "Red";
                            // Other failures skip the batch by 20. continue goes to the while
                            // test, and the skipped devices stay Pending.
                            i += 20;
                            App.Context.ProgressBar = ((double)i / devicesToAdd.Count) * 100;
                            continue;
                        }
                        // The batch succeeded, update the list for the user reporting
                        foreach (deviceObject member in batch)
                        {
                            // Rows for the batch's devices are set to Success by ObjectId, and
                            // progress advances one device at a time.
                            var row = dataTable.Select($"ObjectId = '{member.id}'");
                            if (row != null)
                            {
                                row[0]["Status"] = "Success";
                            }
                            i++;
                            App.Context.ProgressBar = ((double)i / devicesToAdd.Count) * 100;
                            App.Context.StatusText = $"Adding members to group...{i} of {devicesToAdd.Count}";
                        }

                    } while (i < devicesToAdd.Count);
                    // Add up the status counts for reporting
                    int successCount = dataTable.Select("Status = 'Success'").Count();
                    int notFoundCount = dataTable.Select("Status = 'Not found'").Count();
                    int pendingCount = dataTable.Select("Status = 'Pending'").Count();
                    int duplicateCount = dataTable.Select("Status = 'Duplicate'").Count();
                    int nullCount = dataTable.Select("Status = 'Null object'").Count();
                    // The LIKE pattern covers lookup faults and add faults alike.
                    int faultedCount = dataTable.Select("Status LIKE 'Faulted*'").Count();
                    string text = "";
                    // The summary text is built the same way as for users and lists only non-zero
                    // categories.
                    if (successCount > 0)
                    {
                        text = text + $"Success: {successCount}  ";
                    }
                    if (notFoundCount > 0)
                    {
                        text = text + $"Not found: {notFoundCount}  ";
                    }
                    if (duplicateCount > 0)
                    {
                        text = text + $"Duplicate: {duplicateCount}  ";
                    }
                    if(faultedCount > 0)
                    {
                        text = text + $"Faulted: {faultedCount}  ";
                    }
                    if (pendingCount > 0)
                    {
                        text = text + $"Pending: {pendingCount}  ";
                    }
                    if (nullCount > 0)
                    {
                        text = text + $"Nulls: {nullCount}  ";
                    }
                    App.Context.StatusText = text;
                    App.Context.StatusColour = "White";
                    App.Context.ProgressBar = 100;
                    // Cleared before the delayed refreshes so that another run can start.
                    App.Context.AddIsRunning = "No";

                    // Update the group member counts
                    await Task.Delay(TimeSpan.FromSeconds(5));
                    // Uses the same schedule of count refreshes as the user branch: 5, 15, 30 and
                    // 50 seconds after completion, with none of the calls awaited.
                    GetAADGroupCounts();
                    await Task.Delay(TimeSpan.FromSeconds(10));
                    GetAADGroupCounts();
                    await Task.Delay(TimeSpan.FromSeconds(15));
                    GetAADGroupCounts();
                    await Task.Delay(TimeSpan.FromSeconds(20));
                    GetAADGroupCounts();
                }
            }
            else if(inputText.Trim().Length > 0 && GroupNameBox.Text.Length > 0 && AddMemberTypeCombo.SelectedIndex == -1)
            {
                // Shown when everything is ready except a member type. Other missing inputs, or a
                // run in progress, leave the click without effect.
                App.Context.StatusText = "Select a member type (user or device)";
                App.Context.StatusColour = "White";
            }
        }

        /// <summary>
        /// Refreshes the four member counts of the selected group with a single Graph batch. It is
        /// async void, so callers start it without waiting; failures inside the batch post are only
        /// logged to the console.
        /// </summary>
        private async void GetAADGroupCounts()
        {
            // Now that we have the group object Id use that to check the group member counts
            Microsoft.Graph.Models.Group selectedGroup = App.Context.SelectedGroup;
            // Without a selected group nothing is requested, and a red error is shown instead.
            if(selectedGroup == null)
            {
                App.Context.StatusText = "Error: the selected group was not found in the cached list!";
                App.Context.StatusColour = "Red";
                return;
            }
            // GroupObjectId in the shared context is refreshed from the selected group each time
            // the counts are read.
            App.Context.GroupObjectId = selectedGroup.Id;
            GraphServiceClient graphClient = App.Context.GraphClient;
            // Builds four $count requests: direct members that are users, groups and devices, plus
            // all transitive members. Graph requires the ConsistencyLevel: eventual header for
            // these $count queries on directory objects, so each request sets it.
            var memberUserCountRequest = graphClient.Groups[selectedGroup.Id].Members.GraphUser.Count.ToGetRequestInformation(requestConfiguration =>
            {
                requestConfiguration.Headers.Add("ConsistencyLevel", "eventual");
            });
            var memberGroupCountRequest = graphClient.Groups[selectedGroup.Id].Members.GraphGroup.Count.ToGetRequestInformation(requestConfiguration =>
            {
                requestConfiguration.Headers.Add("ConsistencyLevel", "eventual");
            });
            var memberDeviceCountRequest = graphClient.Groups[selectedGroup.Id].Members.GraphDevice.Count.ToGetRequestInformation(requestConfiguration =>
            {
                requestConfiguration.Headers.Add("ConsistencyLevel", "eventual");
            });
            var transitiveCountRequest = graphClient.Groups[selectedGroup.Id].TransitiveMembers.Count.ToGetRequestInformation(requestConfiguration =>
            {
                requestConfiguration.Headers.Add("ConsistencyLevel", "eventual");
            });
            // All four requests go into one batch, and each returned step ID is kept to read that
            // count's response.
            BatchRequestContentCollection batchRequestContent = new BatchRequestContentCollection(graphClient);
            string memberUserCountId = await batchRequestContent.AddBatchRequestStepAsync(memberUserCountRequest);
            string memberGroupCountId = await batchRequestContent.AddBatchRequestStepAsync(memberGroupCountRequest);
            string memberDeviceCountId = await batchRequestContent.AddBatchRequestStepAsync(memberDeviceCountRequest);
            string transitiveCountId = await batchRequestContent.AddBatchRequestStepAsync(transitiveCountRequest);
            BatchResponseContentCollection returnedResponse;
            try
            {
                returnedResponse = await graphClient.Batch.PostAsync(batchRequestContent);
                HttpResponseMessage response;

                // Get the count response
                try
                {
                    // Each count is read in its own try block, so a failure on one leaves the
                    // others intact. A failed or non-success read leaves the previous value in
                    // App.Context unchanged.
                    response = await returnedResponse.GetResponseByIdAsync(memberUserCountId);

                    if (response.IsSuccessStatusCode)
                    {
                        // A $count response body is a bare integer as text, such as "42", which
                        // int.Parse turns into the count. A body that is not an integer throws,
                        // and the catch below swallows it.
                        var content = response.Content.ReadAsStringAsync().Result;
                        App.Context.GroupMemberUserCount = int.Parse(content);
                    }
                }
                catch
                {
                    //ignore
                }

                try
                {
                    // Direct members that are groups, read the same way.
                    response = await returnedResponse.GetResponseByIdAsync(memberGroupCountId);

                    if (response.IsSuccessStatusCode)
                    {
                        var content = response.Content.ReadAsStringAsync().Result;
                        App.Context.GroupMemberGroupCount = int.Parse(content);
                    }
                }
                catch
                {
                    //ignore
                }

                try
                {
                    // Direct members that are devices, read the same way.
                    response = await returnedResponse.GetResponseByIdAsync(memberDeviceCountId);

                    if (response.IsSuccessStatusCode)
                    {
                        var content = response.Content.ReadAsStringAsync().Result;
                        App.Context.GroupMemberDeviceCount = int.Parse(content);
                    }
                }
                catch
                {
                    //ignore
                }

                try
                {
                    // The transitive count includes members of nested groups as well as direct
                    // members.
                    response = await returnedResponse.GetResponseByIdAsync(transitiveCountId);

                    if (response.IsSuccessStatusCode)
                    {
                        var content = response.Content.ReadAsStringAsync().Result;
                        App.Context.GroupMemberTransitiveCount = int.Parse(content);
                    }
                }
                catch
                {
                    //ignore
                }
            }
            catch (ODataError exception)
            {
                // Errors from posting the batch are caught here. Errors reading single counts are
                // swallowed above.
                Console.WriteLine($"Failed to post group counts batch request: {exception.Error.Code} ({exception.Error.Message})");
            }
            catch (Exception exception)
            {
                // Covers non-OData failures of the batch post; the counts keep their previous
                // values.
                Console.WriteLine($"Failed to post group counts batch request: {exception.Message}");
            }
        }

        /// <summary>
        /// Each change that leaves the group name box non-empty triggers a count refresh; an empty
        /// box triggers nothing.
        /// </summary>
        private void GroupNameBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(GroupNameBox.Text.Length > 0)
            {
                GetAADGroupCounts();
            }
        }

        /// <summary>
        /// Shows the placeholder only while the editor is effectively empty. AddMembersBox is read
        /// instead of the sender, and the null check skips events raised before that field is set.
        /// </summary>
        private void RichTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Check if the RichTextBox has content
            if (sender is RichTextBox richTextBox && AddMembersBox != null)
            {
                string text = new TextRange(AddMembersBox.ContentStart, AddMembersBox.ContentEnd).Text;

                // Toggle the visibility of the placeholder
                if (string.IsNullOrEmpty(text) || text.Length < 3)
                {
                    // The TextRange.Text of an empty document is still a two-character paragraph
                    // break, so lengths under three count as empty. One typed character makes
                    // three in total and hides the placeholder.
                    App.Context.PlaceholderVisibility = "Visible";
                }
                else
                {
                    App.Context.PlaceholderVisibility = "Collapsed";
                }
            }
        }

        /// <summary>
        /// Replaces the whole member list with the clipboard text, unlike the Paste command
        /// handler, which appends at the end. The text goes into a single new paragraph.
        /// </summary>
        private void PasteButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Get the text from the clipboard
                string text = Clipboard.GetText();

                // Create a new paragraph and add the text to it
                Paragraph paragraph = new Paragraph();
                paragraph.Inlines.Add(text);

                // Clear existing content and add the new paragraph
                AddMembersBox.Blocks.Clear();
                AddMembersBox.Blocks.Add(paragraph);
            }
            catch (Exception ex)
            {
                // Handle any errors, such as when the clipboard is empty
                App.Context.StatusText = "Failed to paste text: " + ex.Message;
                App.Context.StatusColour = "Red";
            }
        }

        /// <summary>
        /// Removes every block from the member list; the placeholder is handled separately by
        /// RichTextBox_TextChanged.
        /// </summary>
        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            // Clear the contents of the RichTextBox
            AddMembersBox.Blocks.Clear();
        }
    }
}
