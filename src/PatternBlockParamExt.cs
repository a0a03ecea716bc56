/*
 * Keeps two pattern ids for a pattern block, both defaulting to -1, and persists them as an
 * indented JSON file with a fixed name. Load, Exists and Save take the directory, not the file
 * path.
 */
using Newtonsoft.Json;
using System;
using System.IO;

namespace VisionCommon
{
    public class PatternBlockParamExt : ICloneable
    {
        private const string FILE_NAME = "PatternBlockParamExt.json";
        public int PatternId1 { get; set; } = -1;
        public int PatternId2 { get; set; } = -1;

        public object Clone()
        {
            return new PatternBlockParamExt()
            {
                PatternId1 = this.PatternId1,
                PatternId2 = this.PatternId2,
            };
        }

        public static bool Exists(string dirPath)
        {
            return File.Exists(Path.Combine(dirPath, FILE_NAME));
        }

        public static PatternBlockParamExt Load(string dirPath)
        {
            String filePath = Path.Combine(dirPath, FILE_NAME);

            // A missing file yields a new instance with both ids at -1 instead of an error. A file
            // holding JSON null yields null through the as cast.
            if (File.Exists(filePath))
            {
                return JsonConvert.DeserializeObject(File.ReadAllText(filePath), typeof(PatternBlockParamExt)) as PatternBlockParamExt;
            }
            else
            {
                return new PatternBlockParamExt();
            }
        }

        public static int Save(string dirPath, PatternBlockParamExt PatternBlockParam)
        {
            string filePath = Path.Combine(dirPath, FILE_NAME);
            // The directory is created first because File.Create fails when the folder is missing.
            // An existing file is truncated and rewritten.
            if (Directory.Exists(dirPath) == false)
                Directory.CreateDirectory(dirPath);

            using (FileStream fs = File.Create(filePath))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    using (JsonWriter writer = new JsonTextWriter(sw) { Formatting = Formatting.Indented, Indentation = 2 })
                    {
                        new JsonSerializer().Serialize(writer, PatternBlockParam);
                    }
                }
            }

            // Always returns 0; I/O or serialization failures surface as exceptions rather than as
            // a code.
            return 0;
        }
    }
}
