/*
 * Adapts Newtonsoft.Json to RestSharp's IDeserializer by reading the response body through a
 * JsonTextReader into the requested type.
 */
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;
using RestSharp.Extensions;
using System;

namespace ZENLELIA.Windows.ServerApi
{
    class JsonDeserializer : IDeserializer
    {
        public JsonDeserializer()
        {
        }

        T RestSharp.Deserializers.IDeserializer.Deserialize<T>(IRestResponse response)
        {
            try
            {
                JsonSerializer serializer = new JsonSerializer();
                var sr = new System.IO.StringReader(response.Content);
                return (T)serializer.Deserialize(new JsonTextReader(sr), typeof(T));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                // Any failure, including malformed JSON or a null Content rejected by
                // StringReader, prints the stack trace and yields default(T) instead of throwing.
                return default(T);
            }
        }
    }
}
