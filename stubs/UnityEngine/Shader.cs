// Stand-in for UnityEngine.Shader (Unity engine): named shaders, stable property ids, global values and keywords.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> Shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> PropertyIds = new Dictionary<string, int>();
        private static readonly Dictionary<int, object> Globals = new Dictionary<int, object>();
        private static readonly HashSet<string> Keywords = new HashSet<string>();

        public static Shader Find(string name)
        {
            // Any name yields a shader here, created on first request, whereas Unity returns null
            // for a shader it cannot find.
            if (!Shaders.TryGetValue(name, out var shader)) {
                shader = new Shader { name = name };
                Shaders[name] = shader;
            }
            return shader;
        }

        public static int PropertyToID(string name)
        {
            if (!PropertyIds.TryGetValue(name, out var id)) {
                id = PropertyIds.Count + 1;
                PropertyIds[name] = id;
            }
            return id;
        }

        public static void EnableKeyword(string keyword) { Keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { Keywords.Remove(keyword); }

        public static void SetGlobalFloat(string name, float value) { Globals[PropertyToID(name)] = value; }
        public static void SetGlobalInt(string name, int value) { Globals[PropertyToID(name)] = (float)value; }
        public static void SetGlobalColor(string name, Color value) { Globals[PropertyToID(name)] = new Vector4(value.r, value.g, value.b, value.a); }
        public static void SetGlobalVector(string name, Vector4 value) { Globals[PropertyToID(name)] = value; }
        public static void SetGlobalVectorArray(string name, Vector4[] values) { Globals[PropertyToID(name)] = values.Clone(); }

    }
}
