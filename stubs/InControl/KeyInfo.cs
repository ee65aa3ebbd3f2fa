// Stand-in for InControl.KeyInfo (asset-store input package): a key's display name and its UnityEngine.KeyCode.
using System;
using System.Text;
using UnityEngine;

namespace InControl {
    public class KeyInfo {
        public static readonly KeyInfo[] KeyList = Build();

        public readonly Key Key;
        public readonly string Name;
        internal readonly KeyCode KeyCode;

        KeyInfo(Key key) {
            Key = key;
            string id = key.ToString();
            bool digit = id.Length == 4 && id.StartsWith("Key");
            KeyCode = (KeyCode)Enum.Parse(typeof(KeyCode), digit ? "Alpha" + id[3] : id);
            if (digit) {
                Name = id.Substring(3);
            } else {
                var sb = new StringBuilder();
                foreach (char c in id) {
                    if (sb.Length > 0 && char.IsUpper(c)) sb.Append(' ');
                    sb.Append(c);
                }
                Name = sb.ToString();
            }
        }

        static KeyInfo[] Build() {
            var keys = (Key[])Enum.GetValues(typeof(Key));
            var list = new KeyInfo[keys.Length];
            for (int i = 0; i < keys.Length; i++) list[(int)keys[i]] = new KeyInfo(keys[i]);
            return list;
        }
    }
}
