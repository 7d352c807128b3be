namespace weldaVo.iwObjects
{
    /// <summary>
    /// A mail document whose content is kept in a mail file of its own; downloads go to that file.
    /// </summary>
    public class WMailDocument : WDocument
    {
        public string MailFilePath { get; set; }
    }
}
