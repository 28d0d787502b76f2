/*
 * Declares LitJson's mapping helpers: a context enum, per-member metadata, and delegate shapes for
 * importing values, exporting objects to a JsonWriter and creating IJsonWrapper instances.
 */
using System;
using System.Reflection;


namespace LitJson
{
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}


	internal struct PropertyMetadata
	{
		public MemberInfo Info;
		/// <summary>
		/// Tells whether Info describes a field rather than a property.
		/// </summary>
		public bool       IsField;
		public Type       Type;
	}

	#pragma warning disable 169
	/// <summary>
	/// Each object-typed internal delegate is paired with a public generic delegate of the same
	/// name.
	/// </summary>
	internal delegate object ImporterFunc (object input);
	public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
	#pragma warning restore 169

	#pragma warning disable 169
	public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
	internal delegate void ExporterFunc (object obj, JsonWriter writer);
	#pragma warning restore 169

	public delegate IJsonWrapper WrapperFactory ();

}
