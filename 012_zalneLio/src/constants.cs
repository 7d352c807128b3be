/*
 * Defines string constants to be shared as key names; each value equals its member name except
 * MsgID.
 */
namespace zalneLio
{
    class constants
    {
        #region autoSetup local Variables
        /// <summary>
        /// The stored text is "MessageId", not "MsgID", so anything matching on the raw string must
        /// use the longer form.
        /// </summary>
        public const string MsgID = "MessageId";
        public const string Sender = "Sender";
        public const string Subject = "Subject";
        public const string Moniker = "Moniker";
        public const string FolderName = "FolderName";
        public const string WorkspaceName = "WorkspaceName";
        public const string Client = "Client";
        public const string Matter = "Matter";
        public const string Database = "Database";
        public const string LocationId = "LocationId";
        public const string MaxRows = "MaxRows";
        public const string Frequency = "Frequency";
        #endregion
    }
}
