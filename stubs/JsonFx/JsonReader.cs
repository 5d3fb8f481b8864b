// Stand-in for JsonFx's JsonFx.Json.JsonReader (the JsonFx JSON library): reads JSON into the game's classes
// by handing on to System.Text.Json, public fields included.
using System.Text.Json;
using JsonFx.Serialization;

namespace JsonFx.Json
{
	public class JsonReader
	{
		/// <summary>
		/// The object the JSON text describes; default(T) for empty text. Malformed JSON throws.
		/// </summary>
		public static T Deserialize<T>(string value)
		{
			if (string.IsNullOrWhiteSpace(value)) return default(T);
			return JsonSerializer.Deserialize<T>(value, DataReaderSettings.Default.Options);
		}
	}
}
