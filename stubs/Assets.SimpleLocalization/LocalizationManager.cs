// Stand-in for the SimpleLocalization LocalizationManager: the current language and the
// translations from the table Data/Localization.csv in the program's folder, read on first use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Assets.SimpleLocalization
{
    public static class LocalizationManager
    {
        static string language = "English";
        static Dictionary<string, Dictionary<string, string>> dictionary;

        /// <summary>
        /// Fired whenever the language is set.
        /// </summary>
        public static event Action LocalizationChanged;

        public static string Language
        {
            get => language;
            set
            {
                language = value;
                LocalizationChanged?.Invoke();
            }
        }

        /// <summary>
        /// The translation of key in the current language, or the key itself when the table has no
        /// such key.
        /// </summary>
        public static string Localize(string key)
        {
            if (dictionary == null) Read();
            return key != null && dictionary[language].TryGetValue(key, out string value) ? value : key;
        }

        /// <summary>
        /// Reads the table: a header "Key" followed by one column a language, then a row a key.
        /// </summary>
        static void Read()
        {
            List<List<string>> rows = ParseCsv(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Localization.csv")));
            List<string> header = rows[0];
            dictionary = new Dictionary<string, Dictionary<string, string>>();
            for (int column = 1; column < header.Count; column++)
                dictionary[header[column]] = new Dictionary<string, string>();
            for (int i = 1; i < rows.Count; i++)
            {
                List<string> row = rows[i];
                if (row.Count == 1 && row[0] == "") continue;
                for (int column = 1; column < header.Count && column < row.Count; column++)
                    dictionary[header[column]][row[0]] = row[column];
            }
        }

        /// <summary>
        /// Splits CSV text into rows of fields; a field in double quotes may hold commas, line
        /// breaks and doubled quotes.
        /// </summary>
        static List<List<string>> ParseCsv(string text)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') field.Append(text[++i]);
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\n')
                {
                    row.Add(field.ToString());
                    field.Clear();
                    rows.Add(row);
                    row = new List<string>();
                }
                else if (c != '\r') field.Append(c);
            }
            if (field.Length > 0 || row.Count > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }
            return rows;
        }
    }
}
