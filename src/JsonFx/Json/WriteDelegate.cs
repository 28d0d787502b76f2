namespace JsonFx.Json
{
	/// <summary>
	/// Writes a value of the given type through a JsonWriter
	/// </summary>
	public delegate void WriteDelegate<T>(JsonWriter writer, T value);
}
