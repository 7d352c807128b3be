/*
 * Extends the parser contract with an index-taking attachment overload and an Open method taking a
 * base href.
 */
namespace LNDParser
{
	public interface ILNDParser1 : ILNDParser
	{
		int GetAttachment(string attachmentname, int nAttachmentIndex, string targetfilename, string outputDirectory);
		int Open(string filename, string baseHref);
	}
}
