using System.IO;
using System.Text.Json;
using CalvoRo.Helpers;

namespace CalvoRo.Services
{
    /// <summary>
    /// Keeps one settings object as JSON in a file beside the exe.
    /// </summary>
    public class SettingsManager<T> where T : class
    {
        private readonly string _filePath;

        public SettingsManager(string fileName)
        {
            _filePath = DirectoryHelper.GetExeDirSubPath(fileName);
        }

        /// <summary>
        /// Gives null when the file does not exist yet, so callers can write their defaults.
        /// </summary>
        public T? LoadSettings()
        {
            if (!File.Exists(_filePath))
                return null;
            return JsonSerializer.Deserialize<T>(File.ReadAllText(_filePath));
        }

        public void SaveSettings(T settings)
        {
            File.WriteAllText(_filePath, JsonSerializer.Serialize(settings, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
