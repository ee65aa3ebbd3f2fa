// Stand-in for UnityEngine.Mesh (Unity engine): vertex and index data with real bounds, uploaded nowhere.
namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private int[] _triangles = new int[0];

        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Bounds bounds;

        /// <summary>
        /// This is fixed at 1 with no setter, and the submesh argument of the index queries below
        /// is ignored. In Unity the submesh count can be assigned and each submesh has its own
        /// index range.
        /// </summary>
        public int subMeshCount { get { return 1; } }

        public Vector3[] vertices {
            get { return (Vector3[])_vertices.Clone(); }
            set {
                _vertices = (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public int[] triangles {
            get { return (int[])_triangles.Clone(); }
            set {
                _triangles = (int[])value.Clone();
                RecalculateBounds();
            }
        }

        public uint GetIndexCount(int submesh) { return (uint)_triangles.Length; }
        public uint GetIndexStart(int submesh) { return 0; }
        public uint GetBaseVertex(int submesh) { return 0; }

        // Bounds of the vertices that the triangles use (all vertices while there are no triangles yet).
        public void RecalculateBounds()
        {
            var used = _triangles.Length > 0 ? _triangles.Length : _vertices.Length;
            var b = new Bounds();
            for (var i = 0; i < used; i++) {
                var v = _vertices[_triangles.Length > 0 ? _triangles[i] : i];
                if (i == 0) {
                    b = new Bounds(v, Vector3.zero);
                } else {
                    b.Encapsulate(v);
                }
            }
            bounds = b;
        }
    }
}
