// Stand-in for UnityEngine.Resources (Unity engine): loads TextAssets from the Resources folder copied beside the program.
using System;
using System.IO;

namespace UnityEngine {
    public static class Resources {
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type) {
            // Only types a TextAsset can be assigned to load here, whereas Unity loads any asset
            // type from Resources.
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(file);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(file) + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(file))
                    return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(file) };
            return null;
        }
    }
}
