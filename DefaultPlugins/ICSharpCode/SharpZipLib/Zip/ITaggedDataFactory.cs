namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Defines the contract for a basic factory to create a <see cref="ITaggedData"/> instance.
	/// </summary>
	internal interface ITaggedDataFactory
	{
		/// <summary>
		/// A factory method to create an initialise a <see cref="ITaggedData">tagged data</see> instance.
		/// </summary>
		/// <param name="tag">Tag that identifies the type of tagged data.</param>
		/// <param name="data">A byte array source for the data to use.</param>
		/// <param name="offset">The offset in the buffer where data begins</param>
		/// <param name="count">The number of bytes of data to use.</param>
		/// <returns>A new instance of a tagged data factory initialised with the provided data.</returns>
		/// <exception cref="System.IO.IOException">
		/// The buffer does not contain all of the tagged data.
		/// </exception>
		ITaggedData Create(short tag, byte[] data, int offset, int count);
	}
}
