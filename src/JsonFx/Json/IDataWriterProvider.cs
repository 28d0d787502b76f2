using System.Diagnostics.CodeAnalysis;

namespace JsonFx.Json
{
	/// <summary>
	/// Interface for data format factory
	/// </summary>
	public interface IDataWriterProvider
	{
		/// <summary>
		/// Gets the output regardless of agent preference.
		/// </summary>
		IDataWriter DefaultDataWriter
		{
			// Used when neither an extension nor an Accept header is available to choose a writer.
			get;
		}

		/// <summary>
		/// Get a IDataWriter that matches a file extension.
		/// </summary>
		/// <param name="extension">desired extension</param>
		/// <returns>corresponding writer</returns>
		IDataWriter Find(string extension);

		/// <summary>
		/// Get a IDataWriter that matches the HTTP Accept header.
		/// </summary>
		/// <param name="acceptHeader">http accept header</param>
		/// <param name="contentTypeHeader">http content-type header</param>
		/// <returns>corresponding writer</returns>
		IDataWriter Find(string acceptHeader, string contentTypeHeader);
	}
}
