/*
 * Declares members for loading a DXL file by path, reading message header fields and attachment
 * names, and writing attachments or HTML.
 */
namespace LNDParser
{
	public interface ILNDParser
	{
		int ProcessDXL(string sDxlPath);
		string GetSubject();
		string GetFrom();
		string GetSentTime();
		/// <summary>
		/// Each list getter returns an array and also reports a count through its out parameter.
		/// </summary>
		string[] GetCC(out int count);
		string[] GetTo(out int count);
		string[] GetAttachmentNames(out int count);
		string GetBodyFilePath();
		bool MakeHeader();
		int GetAttachment(string attachmentname, string targetfilename, string outputDirectory);
		int GenerateHTML(string htmlTargetPath);
		string GetStringFromResource(string strId);
	}
}
