// Own type of Lorrono.API.Export: the format and class values AutoDetectInfo and DocFormatInfo report.
namespace Lorrono.API.Export
{
	/// <summary>Document format found by looking at the content.</summary>
	public enum DocumentFormat
	{
		Unknown = 0,
		Text = 1,
		Html = 2,
		Xml = 3,
		Rtf = 4,
		Pdf = 5,
		Zip = 6,
		CompoundFile = 7,
		Png = 8,
		Jpeg = 9,
		Gif = 10
	}

	/// <summary>Broad class of a document format.</summary>
	public enum DocumentClass
	{
		Unknown = 0,
		Text = 1,
		Markup = 2,
		WordProcessor = 3,
		Archive = 4,
		Image = 5
	}
}
