// Stands in for the NuGet package ModelingEvolution.JsonParsableConverter, which is not served here:
// only the converter that PribeVio.SDK uses.
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ModelingEvolution.JsonParsableConverter;

/// <summary>
/// Reads and writes a parsable value as a JSON string: written from <c>ToString()</c>, read through <c>T.Parse</c>.
/// </summary>
public class JsonParsableConverter<T> : JsonConverter<T> where T : IParsable<T>
{
    /// <inheritdoc />
    public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        T.Parse(reader.GetString()!, null);

    /// <inheritdoc />
    public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options) =>
        writer.WriteStringValue(value.ToString());
}
