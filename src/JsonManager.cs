/*
 * Reads, queries and writes JSON through Json.NET, turning file and parse failures into log
 * entries plus a null or default result instead of exceptions. ParseFromFile loads a whole file
 * into a token tree, the GetValue overloads select one token by path and convert it to the
 * requested type, and SaveToFile writes a token back out with two-space indentation.
 */
using Aurora.Api;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;

namespace VisionCommon
{
    public class JsonManager
    {
        static Logger _Logger = new Logger("JsonManager");

        public static JToken ParseFromFile(string path)
        {
            try
            {
                // A missing file returns null without logging; an unreadable or malformed file is
                // logged and also returns null.
                if (File.Exists(path))
                {
                    return JToken.Parse(File.ReadAllText(path));
                }
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }

            return null;
        }

        public static T GetValue<T>(JToken jsonData, string key)
        {
            JToken value = null;

            try
            {
                // The key is a Json.NET path such as "a.b[0]"; a path with no match yields null,
                // so the caller gets default(T), e.g. 0 for int.
                value = jsonData.SelectToken(key);
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }

            if (value == null)
                return default(T);

            // Conversion runs outside the try, so a token that cannot become T throws to the
            // caller.
            return value.ToObject<T>();
        }

        public static T GetValue<T>(string path, string key)
        {
            if (!File.Exists(path))
            {
                // Unlike ParseFromFile, this overload logs a missing file.
                _Logger.FuncE("Path exists not.");
                return default(T);
            }

            JToken readToken = null;

            try
            {
                readToken = ParseFromFile(path)?.SelectToken(key);
            }
            catch (Exception ex)
            {
                _Logger.FuncE(ex.Message);
            }

            if (readToken == null)
                return default(T);

            return readToken.ToObject<T>();
        }

        public static int SaveToFile(JToken token, string filePath)
        {
            try
            {
                // File.Create replaces any existing file; on any failure the caller gets -1000000
                // instead of 0.
                using (FileStream fs = File.Create(filePath))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        using (JsonWriter jw = new JsonTextWriter(sw))
                        {
                            jw.Formatting = Formatting.Indented;
                            ((JsonTextWriter)jw).Indentation = 2;

                            JsonSerializer serializer = new JsonSerializer();
                            serializer.Serialize(jw, token);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                _Logger.E(string.Format("Exception SaveToFile FileIO : {0}", e.Message), "SaveToFile");
                return -1000000;
            }

            return 0;
        }
    }
}
