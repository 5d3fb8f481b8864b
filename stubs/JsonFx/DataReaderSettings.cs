// Stand-in for JsonFx's JsonFx.Serialization.DataReaderSettings (the JsonFx JSON library): how JSON values map onto
// members, kept as System.Text.Json options. Like JsonFx it is lenient with the PHP server's loosely typed values:
// numbers may come as strings and strings as numbers, and null leaves a number at 0.
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JsonFx.Serialization
{
	public class DataReaderSettings
	{
		public static readonly DataReaderSettings Default = new DataReaderSettings();

		public readonly JsonSerializerOptions Options;

		public DataReaderSettings()
		{
			Options = new JsonSerializerOptions
			{
				IncludeFields = true,
				AllowTrailingCommas = true,
				NumberHandling = JsonNumberHandling.AllowReadingFromString,
			};
			Options.Converters.Add(new LooseStringConverter());
			Options.Converters.Add(new LooseIntConverter());
		}

		private class LooseStringConverter : JsonConverter<string>
		{
			public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
			{
				switch (reader.TokenType)
				{
					case JsonTokenType.String: return reader.GetString();
					case JsonTokenType.Number:
						using (var doc = JsonDocument.ParseValue(ref reader)) return doc.RootElement.GetRawText();
					case JsonTokenType.True: return "true";
					case JsonTokenType.False: return "false";
					case JsonTokenType.Null: return null;
					default: throw new JsonException("Expected a string, found " + reader.TokenType);
				}
			}

			public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
			{
				writer.WriteStringValue(value);
			}
		}

		private class LooseIntConverter : JsonConverter<int>
		{
			public override bool HandleNull { get { return true; } }

			public override int Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
			{
				switch (reader.TokenType)
				{
					case JsonTokenType.Number:
						int i;
						if (reader.TryGetInt32(out i)) return i;
						return (int)Math.Round(reader.GetDouble());
					case JsonTokenType.String:
						string s = reader.GetString();
						if (string.IsNullOrEmpty(s)) return 0;
						double d;
						if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return (int)Math.Round(d);
						throw new JsonException("Not a number: " + s);
					case JsonTokenType.True: return 1;
					case JsonTokenType.False: return 0;
					case JsonTokenType.Null: return 0;
					default: throw new JsonException("Expected a number, found " + reader.TokenType);
				}
			}

			public override void Write(Utf8JsonWriter writer, int value, JsonSerializerOptions options)
			{
				writer.WriteNumberValue(value);
			}
		}
	}
}
