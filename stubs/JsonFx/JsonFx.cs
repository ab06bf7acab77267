// Stand-in for JsonFx.Json (JsonReader) — hands the work to Newtonsoft.Json; reads public fields and
// properties of plain classes, arrays, List, Hashtable and enums (by name or number); a read replaces initialised collections.
using System;

namespace JsonFx.Json
{
	public class JsonReader
	{
		static readonly Newtonsoft.Json.JsonSerializerSettings Settings = new Newtonsoft.Json.JsonSerializerSettings
		{
			ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace,
			MissingMemberHandling = Newtonsoft.Json.MissingMemberHandling.Ignore,
		};

		readonly string mInput;

		public JsonReader(string input) { mInput = input; }

		public T Deserialize<T>() { return Deserialize<T>(mInput); }

		public static T Deserialize<T>(string value) { return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value, Settings); }
		public static object Deserialize(string value, Type type) { return Newtonsoft.Json.JsonConvert.DeserializeObject(value, type, Settings); }
	}
}
