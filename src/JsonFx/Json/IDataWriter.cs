using System.Collections.Generic;
using System.IO;
using System.Text;

namespace JsonFx.Json
{
	/// <summary>
	/// Serializer interface
	/// </summary>
	/// <remarks>
	///  * across all .NET versions
	///  * independent of Dictionary&lt;string,object&gt; or IDictionary implementation
	/// </remarks>
	public interface IDataWriter
	{
		/// <summary>
		/// Gets the IANA registered encoding.
		/// Usually UTF-8 for JSON formats
		/// </summary>
		Encoding ContentEncoding
		{
			get;
		}

		/// <summary>
		/// Gets the registered MIME Internet media type.
		/// http://www.iana.org/assignments/media-types/
		/// </summary>
		string ContentType
		{
			// Paired with ContentEncoding above: the type names the format, the encoding names how
			// its text becomes bytes.
			get;
		}

		/// <summary>
		/// Gets the recommended filename extension for storing data.
		/// </summary>
		/// <remarks>
		/// Does not included "." delimiter.
		/// </remarks>
		string FileExtension
		{
			// Callers building a file name must add the "." separator themselves.
			get;
		}

		/// <summary>
		/// Converts a type to its serialized form
		/// </summary>
		/// <param name="output">serialization stream</param>
		/// <param name="data">object to be serialized</param>
		void Serialize(TextWriter output, object data);
	}
}
