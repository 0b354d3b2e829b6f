/*
 * Holds Newtonsoft.Json converters. JsonCreationConverter lets a subclass pick a concrete instance
 * from the loaded JSON object, then fills that instance's fields by populating it from the same
 * JSON. It only reads: WriteJson throws. VolatileVector2Converter reads and writes a Vector2 as an
 * object with x and y.
 */
using System;
using System.Collections.Generic;
using Aftermath.Common.ConfigParams.Map.Packing.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Volatile;



namespace Aftermath.Common.Json
{

	public abstract class JsonCreationConverter<T> : JsonConverter

	{

		protected abstract T Create(Type objectType, JObject jObject);



		public override bool CanConvert(Type objectType)

		{

			// instanceof typeof(T)

			return typeof(T).IsAssignableFrom(objectType);

		}



		public override object ReadJson(

			JsonReader reader,

			Type objectType,

			object existingValue, JsonSerializer serializer)

		{

			JObject jObject;

			if (reader.TokenType == JsonToken.Null)

			{

				return null;

			}

			jObject = JObject.Load(reader);

			var result = Create(objectType, jObject);



			// The object is turned back into text and populated with fresh settings that hold only
			// these two converters, so converters on the caller's serializer are not applied to
			// nested values.
			JsonConvert.PopulateObject(jObject.ToString(), result, new JsonSerializerSettings { Converters = new List<JsonConverter> { new VolatileVector2Converter(), new MapObjectConverter() } });

			return result;

		}



		public override void WriteJson(

			JsonWriter writer,

			object value, JsonSerializer serializer)

		{

			throw new NotImplementedException("WriteJson");

		}



		protected virtual bool IsContainsProperty(JObject obj, string prop)

		{

			// A missing property gives false. An explicit JSON null is a token, so it gives true.
			return obj[prop] != null;

		}

	}



	public sealed class VolatileVector2Converter : JsonConverter

	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)

		{

			var vector2 = (Vector2)value;



			// Components are rounded to 4 decimals, so 1.23456 is written as 1.2346.
			var obj = new JObject

			{
				new JProperty("x", Math.Round(vector2.x, 4)),

				new JProperty("y", Math.Round(vector2.y, 4))

			};



			obj.WriteTo(writer);
		}



		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)

		{

			JObject obj;

			if (reader.TokenType == JsonToken.Null)

			{

				return null;

			}

			obj = JObject.Load(reader);

			// Both x and y must be present.
			return new Vector2(obj["x"].Value<float>(), obj["y"].Value<float>());
		}



		public override bool CanConvert(Type objectType)

		{

			return typeof(Vector2).IsAssignableFrom(objectType);

		}



		public override bool CanWrite => true;

		public override bool CanRead => true;

	}

}
