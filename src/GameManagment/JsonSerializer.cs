/*
 * Converts values to and from JSON through System.Text.Json, using one options object that the
 * constructor builds and both calls reuse. Its resolver sends each object type's metadata through
 * ApplyFullSerializerAttributes. That method drops, renames and makes writable members by their
 * FullSerializer attributes, and lets types with only a hidden parameterless constructor be
 * created. LenientStringConverter reads every string value, and enums travel as their names.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// JSON serializer for storage and server data. Member names follow FullSerializer's
    /// [fsProperty(name)], members marked [fsIgnore] are skipped, and null or empty text reads as
    /// null (default).
    /// </summary>
    public class JsonSerializer : ISerializer
    {
        private readonly JsonSerializerOptions _options;

        public JsonSerializer()
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(ApplyFullSerializerAttributes);

            // Public fields count as members, and a key spelled "Loot" still fills a member named
            // "loot". Numbers may arrive quoted, as "5", and NaN or Infinity as literals. A
            // reference cycle is written as null instead of failing.
            _options = new JsonSerializerOptions
            {
                TypeInfoResolver = resolver,
                IncludeFields = true,
                PropertyNameCaseInsensitive = true,
                NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
                ReferenceHandler = ReferenceHandler.IgnoreCycles
            };
            _options.Converters.Add(new JsonStringEnumConverter());
            _options.Converters.Add(new LenientStringConverter());
        }

        public string Serialize<T>(T value)
        {
            return System.Text.Json.JsonSerializer.Serialize(value, _options);
        }

        public T Deserialize<T>(string serializedValue)
        {
            // Null or empty text gives default(T): null for classes, zero or false for value
            // types. Text of only whitespace still reaches the parser.
            if (string.IsNullOrEmpty(serializedValue))
            {
                return default(T);
            }
            return System.Text.Json.JsonSerializer.Deserialize<T>(serializedValue, _options);
        }

        /// <summary>
        /// Server data sometimes holds a number or a boolean where the model keeps text (config
        /// values, product counts); those read as their JSON text.
        /// </summary>
        private class LenientStringConverter : JsonConverter<string>
        {
            public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                switch (reader.TokenType)
                {
                    case JsonTokenType.String:
                        return reader.GetString();
                    case JsonTokenType.Number:
                    case JsonTokenType.True:
                    case JsonTokenType.False:
                        // GetRawText keeps the token's own spelling, so 12.50 reads as "12.50" and
                        // true as "true". Objects and arrays fall through to the throw below.
                        using (var document = JsonDocument.ParseValue(ref reader))
                        {
                            return document.RootElement.GetRawText();
                        }
                    case JsonTokenType.Null:
                        return null;
                    default:
                        throw new JsonException("Cannot read " + reader.TokenType + " as text.");
                }
            }

            public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
            {
                // Always writes a JSON string, so text that was read from the number 5 goes back
                // out as "5".
                writer.WriteStringValue(value);
            }
        }

        private static void ApplyFullSerializerAttributes(JsonTypeInfo typeInfo)
        {
            if (typeInfo.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }

            // Models with only a non-public parameterless constructor are still created.
            if (typeInfo.CreateObject == null && !typeInfo.Type.IsAbstract && !typeInfo.Type.IsInterface
                && typeInfo.Type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var type = typeInfo.Type;
                typeInfo.CreateObject = () => Activator.CreateInstance(type, true);
            }

            // Runs backwards so that RemoveAt does not shift the members still to be visited.
            for (int i = typeInfo.Properties.Count - 1; i >= 0; i--)
            {
                var property = typeInfo.Properties[i];
                var member = property.AttributeProvider as MemberInfo;
                if (member == null)
                {
                    continue;
                }

                var attributes = member.GetCustomAttributesData();
                // Attributes are matched by type name only, so an fsIgnoreAttribute from any
                // namespace drops the member for both reading and writing.
                if (attributes.Any(a => a.AttributeType.Name == "fsIgnoreAttribute"))
                {
                    typeInfo.Properties.RemoveAt(i);
                    continue;
                }

                // Example: [fsProperty("loot")] on Loot makes the key "loot". A missing, null or
                // empty argument keeps the member's own name.
                var fsProperty = attributes.FirstOrDefault(a => a.AttributeType.Name == "fsPropertyAttribute");
                if (fsProperty != null && fsProperty.ConstructorArguments.Count > 0)
                {
                    var name = fsProperty.ConstructorArguments[0].Value as string;
                    if (!string.IsNullOrEmpty(name))
                    {
                        property.Name = name;
                    }
                }

                // Properties with a private setter are read back as FullSerializer does.
                var clrProperty = member as PropertyInfo;
                // The default resolver binds only public setters, so a property like Score { get;
                // private set; } arrives with Set null; it then gets its private set method called
                // through reflection.
                if (property.Set == null && clrProperty != null)
                {
                    var setter = clrProperty.GetSetMethod(true);
                    if (setter != null)
                    {
                        property.Set = (target, value) => setter.Invoke(target, new[] { value });
                    }
                }
            }
        }
    }
}
