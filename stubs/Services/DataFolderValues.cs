// Shared helper for the service stand-ins (CloudOnce cloud values, the device keychain): a set of
// named values kept in one JSON file of the data folder (Application.persistentDataPath). The
// values follow the data folder: when it changes, the file of the new folder is read. Values
// are ints or strings.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    internal sealed class DataFolderValues
    {
        private readonly string fileName;
        private Dictionary<string, object> values = new Dictionary<string, object>();
        private bool loaded;
        private string loadedFrom;
        // Last write time of the file when this store last read or wrote it (MinValue: no file).
        private System.DateTime fileStamp = System.DateTime.MinValue;
        private bool hooked;

        public DataFolderValues(string fileName)
        {
            this.fileName = fileName;
        }

        private static string Folder
        {
            get { return Application.persistentDataPath; }
        }

        private string FilePath(string folder)
        {
            if (string.IsNullOrEmpty(folder))
            {
                return null;
            }
            return Path.Combine(folder, fileName);
        }

        private static System.DateTime StampOf(string path)
        {
            if (path == null || !File.Exists(path))
            {
                return System.DateTime.MinValue;
            }
            return File.GetLastWriteTimeUtc(path);
        }

        // The values of the current data folder. Reads the file when the folder changed since the
        // last read, or (recheckFile) when the file was changed by someone else since then.
        public Dictionary<string, object> Current(bool recheckFile)
        {
            if (!hooked)
            {
                hooked = true;
                Application.quitting += Save;
            }
            string folder = Folder;
            bool reload = !loaded || folder != loadedFrom;
            if (!reload && recheckFile)
            {
                reload = StampOf(FilePath(folder)) != fileStamp;
            }
            if (reload)
            {
                Read(folder);
            }
            return values;
        }

        private void Read(string folder)
        {
            loaded = true;
            loadedFrom = folder;
            values = new Dictionary<string, object>();
            string path = FilePath(folder);
            fileStamp = StampOf(path);
            if (fileStamp == System.DateTime.MinValue)
            {
                return;
            }
            Dictionary<string, JsonElement> read;
            try
            {
                read = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path));
            }
            catch (JsonException)
            {
                Debug.Log("Unreadable " + fileName + " in the data folder; starting empty.");
                return;
            }
            if (read == null)
            {
                return;
            }
            foreach (KeyValuePair<string, JsonElement> pair in read)
            {
                int number;
                if (pair.Value.ValueKind == JsonValueKind.Number && pair.Value.TryGetInt32(out number))
                {
                    values[pair.Key] = number;
                }
                else if (pair.Value.ValueKind == JsonValueKind.String)
                {
                    values[pair.Key] = pair.Value.GetString();
                }
            }
        }

        // Writes the values of the current data folder to its file.
        public void Save()
        {
            Dictionary<string, object> current = Current(false);
            string path = FilePath(loadedFrom);
            if (path == null)
            {
                return;
            }
            Directory.CreateDirectory(loadedFrom);
            var sorted = new SortedDictionary<string, object>(current, System.StringComparer.Ordinal);
            string json = JsonSerializer.Serialize(sorted, new JsonSerializerOptions { WriteIndented = true });
            File.WriteAllText(path, json);
            fileStamp = StampOf(path);
        }

        public int GetInt(string key, int defaultValue)
        {
            object value;
            if (Current(false).TryGetValue(key, out value))
            {
                if (value is int)
                {
                    return (int)value;
                }
                int parsed;
                if (value is string && int.TryParse((string)value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out parsed))
                {
                    return parsed;
                }
            }
            return defaultValue;
        }

        public string GetString(string key, string defaultValue)
        {
            object value;
            if (Current(false).TryGetValue(key, out value) && value != null)
            {
                if (value is string)
                {
                    return (string)value;
                }
                return System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            return defaultValue;
        }

        public void Set(string key, object value)
        {
            Current(false)[key] = value;
        }
    }
}
