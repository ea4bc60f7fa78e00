// Stand-in for the single-file SimpleJSON parser: a node with a string indexer and a conversion to
// bool, the parsing handed to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON) {
			return new JSONNode(JsonDocument.Parse(aJSON).RootElement);
		}
	}

	public class JSONNode
	{
		readonly JsonElement? element;

		internal JSONNode(JsonElement? element) {
			this.element = element;
		}

		/// <summary>
		/// A missing key gives a node that reads as false.
		/// </summary>
		public JSONNode this[string aKey] {
			get {
				if (element?.ValueKind == JsonValueKind.Object && element.Value.TryGetProperty(aKey, out JsonElement value)) {
					return new JSONNode(value);
				}
				return new JSONNode(null);
			}
		}

		/// <summary>
		/// JSON true, or the string "true"; anything else is false.
		/// </summary>
		public static implicit operator bool(JSONNode d) {
			JsonElement? e = d.element;
			return e?.ValueKind == JsonValueKind.True || e?.ValueKind == JsonValueKind.String && bool.TryParse(e.Value.GetString(), out bool b) && b;
		}
	}
}
