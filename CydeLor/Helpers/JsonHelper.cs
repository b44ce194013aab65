/*
 * Loads a JSON resource embedded in the same assembly as this helper and deserializes it with
 * Newtonsoft.Json into the requested type.
 */
using Newtonsoft.Json;
using System.IO;
using System.Reflection;

namespace CydeLor.Helpers
{
    public class JsonHelper
    {
        public static T ReadJsonFromFile<T>(string fileName)
        {
            var assembly = typeof(JsonHelper).GetTypeInfo().Assembly;
            // The manifest name is the prefix "CydeLor.resource." plus fileName, so fileName must
            // match the embedded name after that prefix exactly.
            var stream = assembly.GetManifestResourceStream($"CydeLor.resource.{fileName}");
            // GetManifestResourceStream returns null for an unknown name, so a missing resource is
            // reported here instead of failing later inside the reader.
            if (stream is null)
            {
                throw new FileNotFoundException("JSON file not found", fileName);
            }
            using (StreamReader reader = new StreamReader(stream))
            {
                string json = reader.ReadToEnd();
                return JsonConvert.DeserializeObject<T>(json);
            }
        }
    }
}
