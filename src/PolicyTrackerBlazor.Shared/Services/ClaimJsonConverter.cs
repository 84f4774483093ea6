/*
 * Converts a Claim to and from a JSON object that holds only "type" and "value". The issuer and
 * the other claim properties are neither written nor restored.
 */
using System.Security.Claims;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace PolicyTrackerBlazor.Shared.Services;

/// <summary>
/// Reads and writes a <see cref="Claim"/> as its type and value, since Claim has no constructor
/// that System.Text.Json can use.
/// </summary>
public class ClaimJsonConverter : JsonConverter<Claim>
{
    public override Claim Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        using JsonDocument document = JsonDocument.ParseValue(ref reader);
        string type = null, value = null;
        foreach (JsonProperty property in document.RootElement.EnumerateObject())
        {
            // Names match in any case, and a repeated property keeps its last value. GetString
            // throws when a value is neither a JSON string nor null.
            if (property.Name.Equals("type", StringComparison.OrdinalIgnoreCase)) type = property.Value.GetString();
            if (property.Name.Equals("value", StringComparison.OrdinalIgnoreCase)) value = property.Value.GetString();
        }
        // Claim's constructor throws on a null type or value, so a missing or null field becomes
        // an empty string here.
        return new Claim(type ?? "", value ?? "");
    }

    public override void Write(Utf8JsonWriter writer, Claim claim, JsonSerializerOptions options)
    {
        writer.WriteStartObject();
        writer.WriteString("type", claim.Type);
        writer.WriteString("value", claim.Value);
        writer.WriteEndObject();
    }
}
