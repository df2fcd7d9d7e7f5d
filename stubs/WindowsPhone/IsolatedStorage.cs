// Stands in for the Windows Phone 8 platform (System.IO.IsolatedStorage, System.Net.HttpUtility):
// the app's store is the folder it runs in, and its settings a file there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageFile : IDisposable
    {
        private IsolatedStorageFile()
        {
        }

        public static IsolatedStorageFile GetUserStoreForApplication()
        {
            return new IsolatedStorageFile();
        }

        internal static string Root
        {
            get { return Directory.GetCurrentDirectory(); }
        }

        internal static string PathOf(string path)
        {
            return Path.Combine(Root, path);
        }

        public bool FileExists(string path)
        {
            return File.Exists(PathOf(path));
        }

        public bool DirectoryExists(string path)
        {
            return Directory.Exists(PathOf(path));
        }

        public void CreateDirectory(string dir)
        {
            Directory.CreateDirectory(PathOf(dir));
        }

        public void DeleteFile(string file)
        {
            File.Delete(PathOf(file));
        }

        public void CopyFile(string sourceFileName, string destinationFileName, bool overwrite)
        {
            File.Copy(PathOf(sourceFileName), PathOf(destinationFileName), overwrite);
        }

        public string[] GetFileNames(string searchPattern)
        {
            string folder = PathOf(Path.GetDirectoryName(searchPattern) ?? string.Empty);
            string[] names = Directory.GetFiles(folder, Path.GetFileName(searchPattern));
            for (int i = 0; i < names.Length; i++) names[i] = Path.GetFileName(names[i]);
            return names;
        }

        public DateTimeOffset GetCreationTime(string path)
        {
            return File.GetCreationTime(PathOf(path));
        }

        public void Dispose()
        {
        }
    }

    public class IsolatedStorageFileStream : FileStream
    {
        public IsolatedStorageFileStream(string path, FileMode mode, FileAccess access, IsolatedStorageFile isf)
            : base(Prepare(path, access), mode, access)
        {
        }

        private static string Prepare(string path, FileAccess access)
        {
            string full = IsolatedStorageFile.PathOf(path);
            // Missing folders are created for any write. Isolated storage on the phone instead
            // throws IsolatedStorageException when the folder does not exist.
            if (access != FileAccess.Read) Directory.CreateDirectory(Path.GetDirectoryName(full));
            return full;
        }
    }

    /// <summary>Key and value pairs kept in a file of the store across starts of the app.</summary>
    public sealed class IsolatedStorageSettings
    {
        private const string FileName = "__ApplicationSettings";
        private static IsolatedStorageSettings applicationSettings;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private IsolatedStorageSettings()
        {
        }

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (applicationSettings == null)
                {
                    applicationSettings = new IsolatedStorageSettings();
                    string path = IsolatedStorageFile.PathOf(FileName);
                    if (File.Exists(path))
                    {
                        Dictionary<string, JsonElement> saved = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path));
                        foreach (KeyValuePair<string, JsonElement> pair in saved) applicationSettings.values[pair.Key] = pair.Value;
                    }
                }
                return applicationSettings;
            }
        }

        /// <summary>
        /// Only a setter exists in this stub. The platform's indexer also reads values, throwing
        /// KeyNotFoundException for a key that is not there.
        /// </summary>
        public object this[string key]
        {
            set { values[key] = value; }
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            object stored;
            if (!values.TryGetValue(key, out stored))
            {
                value = default(T);
                return false;
            }
            value = stored is JsonElement ? ((JsonElement)stored).Deserialize<T>() : (T)stored;
            return true;
        }

        public void Save()
        {
            File.WriteAllText(IsolatedStorageFile.PathOf(FileName), JsonSerializer.Serialize(values));
        }
    }
}

namespace System.Net
{
    public static class HttpUtility
    {
        public static string UrlEncode(string url)
        {
            return WebUtility.UrlEncode(url);
        }
    }
}
