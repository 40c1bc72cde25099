namespace Azure_AD_Group_Bulk_Add
{
    /// <summary>
    /// One typed name in a user run and what its lookup and add found.
    /// </summary>
    public class userObject
    {
        public string providedName { get; set; }
        public string requestId { get; set; }
        public string id { get; set; }
        public string displayName { get; set; }
        public string userPrincipalName { get; set; }
        public string statusCode { get; set; }
    }

    /// <summary>
    /// One typed name in a device run and what its lookup and add found.
    /// </summary>
    public class deviceObject
    {
        public string displayName { get; set; }
        public string requestId { get; set; }
        public string id { get; set; }
        public string deviceId { get; set; }
        public string operatingSystem { get; set; }
        public string statusCode { get; set; }
    }
}
