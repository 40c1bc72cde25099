using System;
using System.Windows;
using Azure.Identity;
using Microsoft.Graph;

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

        /// <summary>
        /// Makes the credential and the Graph client from the stored ids. The browser sign-in
        /// opens on the first Graph call, and the app registration's delegated permissions apply.
        /// </summary>
        public static void SignIn()
        {
            Context.Credential = new InteractiveBrowserCredential(new InteractiveBrowserCredentialOptions
            {
                ClientId = Context.AppId,
                TenantId = Context.TenantId,
                RedirectUri = new Uri("http://localhost")
            });
            Context.GraphClient = new GraphServiceClient(Context.Credential);
        }
    }
}
