// Stand-in for I2.Loc.LanguageSourceData (I2 Localization, asset-store package): languages and terms read from a CSV
// whose header is "Key,<language>,<language>..." (quoted fields allowed).
using System.Collections.Generic;
using System.Text;

namespace I2.Loc {
    public class LanguageSourceData {
        readonly List<string> languages = new List<string>();
        readonly Dictionary<string, string[]> terms = new Dictionary<string, string[]>();

        /// <summary>
        /// skipDisabled is ignored and every header language is listed, where I2 Localization
        /// leaves out disabled languages when it is true.
        /// </summary>
        public List<string> GetLanguages(bool skipDisabled = true) => new List<string>(languages);

        public int GetLanguageIndex(string language) => languages.FindIndex(l => string.Equals(l, language, System.StringComparison.OrdinalIgnoreCase));

        // The term's text in the language, or null when the term or its text is missing.
        public string GetTranslation(string term, string language) {
            int index = GetLanguageIndex(language);
            if (term == null || index < 0 || !terms.TryGetValue(term, out var row) || index >= row.Length) return null;
            return string.IsNullOrEmpty(row[index]) ? null : row[index];
        }

        internal static LanguageSourceData FromCsv(string csv) {
            var source = new LanguageSourceData();
            var rows = ParseCsv(csv);
            if (rows.Count == 0) return source;
            source.languages.AddRange(rows[0].GetRange(1, rows[0].Count - 1));
            for (int r = 1; r < rows.Count; r++) {
                if (rows[r].Count == 0 || rows[r][0].Length == 0) continue;
                source.terms[rows[r][0]] = rows[r].GetRange(1, rows[r].Count - 1).ToArray();
            }
            return source;
        }

        static List<List<string>> ParseCsv(string text) {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++) {
                char c = text[i];
                if (quoted) {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') field.Append(text[++i]);
                    else quoted = false;
                } else if (c == '"') {
                    quoted = true;
                } else if (c == ',') {
                    row.Add(field.ToString());
                    field.Clear();
                } else if (c == '\n') {
                    row.Add(field.ToString());
                    field.Clear();
                    rows.Add(row);
                    row = new List<string>();
                } else if (c != '\r') {
                    field.Append(c);
                }
            }
            if (field.Length > 0 || row.Count > 0) {
                row.Add(field.ToString());
                rows.Add(row);
            }
            return rows;
        }
    }
}
