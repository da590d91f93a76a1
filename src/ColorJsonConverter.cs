/// <summary>
/// Converts a Color to and from a JSON string of hexadecimal digits. Read parses the string in base
/// 16 into an ARGB integer, so eight digits set alpha too. A string that is not hexadecimal throws
/// FormatException.
/// </summary>
internal sealed class ColorJsonConverter : System.Text.Json.Serialization.JsonConverter<System.Drawing.Color>
{
    public ColorJsonConverter()
    {
    }

    public override System.Drawing.Color Read(ref System.Text.Json.Utf8JsonReader reader, System.Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
    {
        return System.Drawing.Color.FromArgb(System.Convert.ToInt32(reader.GetString(), 16));
    }

    public override void Write(System.Text.Json.Utf8JsonWriter writer, System.Drawing.Color value, System.Text.Json.JsonSerializerOptions options)
    {
        writer.WriteStringValue(value.ToArgb().ToString(Strings.Get(1873281468)));
    }
}
