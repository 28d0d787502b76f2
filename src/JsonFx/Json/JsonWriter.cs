namespace JsonFx.Json
{
	/// <summary>
	/// Writer handed to IJsonSerializable.WriteJson and WriteDelegate. The project calls no members
	/// of it.
	/// </summary>
	public class JsonWriter
	{
	}
}
