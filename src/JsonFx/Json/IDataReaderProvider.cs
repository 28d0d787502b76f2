using System.Diagnostics.CodeAnalysis;

namespace JsonFx.Json
{
	/// <summary>
	/// Interface for IDataReader factory
	/// </summary>
	public interface IDataReaderProvider
	{
		/// <summary>
		/// Get a IDataReader based on the content-type header.
		/// </summary>
		/// <param name="contentTypeHeader">http content-type header</param>
		/// <returns>corresponding reader</returns>
		IDataReader Find(string contentTypeHeader);
	}
}
