using System;
using System.Collections.Generic;

namespace ZG
{
    /// <summary>
    /// The game's texts by id, one column per language, read from the text asset
    /// Data/LocalizationGeneralLogicData: a tab-separated table whose header row is "ID" and the
    /// language codes. The first language is the default.
    /// </summary>
    public class LocalizationGeneralLogicData
    {
        [NonSerialized] public static string TEXT_RESOURCE_PATH = "Data/LocalizationGeneralLogicData";

        private static string[] _languages = Array.Empty<string>();
        private static readonly Dictionary<int, string[]> _texts = new Dictionary<int, string[]>();
        private static int _current;

        public static void LoadFromFile()
        {
            _texts.Clear();
            var asset = Resources.Load(TEXT_RESOURCE_PATH, typeof(TextAsset)) as TextAsset;
            var lines = (asset?.text ?? string.Empty).Replace("\r", string.Empty).Split('\n');
            _languages = lines[0].Length > 0 ? lines[0].Split('\t')[1..] : Array.Empty<string>();
            for (int i = 1; i < lines.Length; i++)
            {
                var cells = lines[i].Split('\t');
                if (cells.Length > 1 && int.TryParse(cells[0], out int id)) _texts[id] = cells[1..];
            }
        }

        /// <summary>The table's code for a language named in any case, or null when the table lacks it.</summary>
        public static string FindLanguage(string language)
        {
            if (_languages.Length == 0) LoadFromFile();
            foreach (var l in _languages)
                if (string.Equals(l, language?.Trim(), StringComparison.OrdinalIgnoreCase)) return l;
            return null;
        }

        public static void SetLanguage(string language)
        {
            var found = FindLanguage(language);
            _current = found == null ? 0 : Array.IndexOf(_languages, found);
        }

        /// <summary>The text in the current language, else in the default one; an unknown id gives "".</summary>
        public static string GetTextByID(int id)
        {
            if (_languages.Length == 0) LoadFromFile();
            if (!_texts.TryGetValue(id, out var row)) return string.Empty;
            return _current < row.Length && row[_current].Length > 0 ? row[_current] : row[0];
        }
    }
}
