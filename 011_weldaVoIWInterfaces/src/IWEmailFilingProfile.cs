/*
 * Holds email filing details. Options, Status, Type and SharedAccess are raw Int32 values, and
 * DocumentNumber is Int32 while IWDocument.DocNum is Int64, so copying between them needs an
 * explicit narrowing conversion.
 */
using System;

namespace weldaVo.IWInterfaces
{
    public interface IWEmailFilingProfile
    {
        WEMClientType ClientType { get; set; }
        Int32 DocumentNumber { get; set; }
        string EmailGuid { get; set; }
        string FolderID { get; set; }
        string FolderPath { get; set; }
        string Locale { get; set; }
        string MailboxID { get; set; }
        string MessageID { get; set; }
        string Operator { get; set; }
        Int32 Options { get; set; }
        string ProjectID { get; set; }
        Int32 RetryCount { get; set; }
        Int32 SharedAccess { get; set; }
        Int32 Status { get; set; }
        string StatusDescription { get; set; }
        DateTime SubmitDate { get; set; }
        Int32 Type { get; set; }
        string User { get; set; }
        Int32 version { get; set; }
    }
}
