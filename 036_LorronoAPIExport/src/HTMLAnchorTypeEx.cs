namespace Lorrono.API.Export
{
	/// <summary>Indicates the type of anchor being referenced and the value associated with it as it applies to
/// enhanced feature like revision summary and hyperlink preservation as xml or html.</summary>
	public enum HTMLAnchorTypeEx
	{
		/// <summary>
		/// Explicit values keep each member's integer stable, so reordering or inserting members
		/// never shifts existing numbers.
		/// </summary>
		VectorPictureAnchorEx = 0,
		RasterPictureAnchorEx = 1,
		H1AnchorEx = 2,
		H2AnchorEx = 3,
		H3AnchorEx = 4,
		H4AnchorEx = 5,
		H5AnchorEx = 6,
		H6AnchorEx = 7,
		XAnchorEx = 8,
		AnimatedGIFAnchorEx = 9,
		CSSAnchorEx = 10,
		GeneralAnchorEx = 11,
		DBAnchorEx = 12,
		JPEGAnchorEx = 13,
		RevSumAnchorEx = 14
	}
}
