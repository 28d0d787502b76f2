using System;
using System.IO;

namespace JsonFx.Json
{
	/// <summary>
	/// Defines interface for a data format reader
	/// </summary>
	/// <remarks>
	///  * across all .NET versions
	///  * independent of Dictionary&lt;string,object&gt; or IDictionary implementation
	/// </remarks>
	public interface IDataReader
	{
		/// <summary>
		/// Content type produced/consumed by this reader.
		/// </summary>
		string ContentType
		{
			// A provider's Find takes a content-type header to pick a reader, so this should hold
			// the media type the reader accepts.
			get;
		}

		/// <summary>
		/// Converts TextReader input to object output
		/// </summary>
		/// <param name="input">input data</param>
		/// <param name="data">type hint</param>
		/// <returns>Deserialized object</returns>
		object Deserialize(TextReader input, Type data);
	}
}
