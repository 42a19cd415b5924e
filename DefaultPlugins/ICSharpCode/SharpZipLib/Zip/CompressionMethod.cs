namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Defines known values for the Zip entry compression method
	/// enumeration.
	/// </summary>
	public enum CompressionMethod
	{
		/// <summary>
		/// Identifies stored entries (no compression).
		/// </summary>
		Stored = 0,
		/// <summary>
		/// Identifies deflated entries.
		/// </summary>
		Deflated = 8,
		/// <summary>
		/// Identifies Deflate64 entries.
		/// </summary>
		Deflate64 = 9,
		/// <summary>
		/// Identifies BZip2 entries.
		/// </summary>
		BZip2 = 11,
		/// <summary>
		/// Identifies WinZip AES entries.
		/// </summary>
		WinZipAES = 0x63,
	}
}
