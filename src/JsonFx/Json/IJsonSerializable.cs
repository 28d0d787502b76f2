namespace JsonFx.Json
{
	/// <summary>
	/// Interface that can override serialization behavior and write raw output
	/// </summary>
	public interface IJsonSerializable
	{
		/// <summary>
		/// Converts from JSON to this object
		/// </summary>
		/// <param name="reader"></param>
		void ReadJson(JsonReader reader);

		/// <summary>
		/// Converts this object to JSON
		/// </summary>
		/// <param name="writer"></param>
		void WriteJson(JsonWriter writer);
	}
}
