namespace JsonFx.Json
{
	/// <summary>
	/// Reader handed to IJsonSerializable.ReadJson. The project reads no members of it.
	/// </summary>
	public class JsonReader
	{
	}
}
