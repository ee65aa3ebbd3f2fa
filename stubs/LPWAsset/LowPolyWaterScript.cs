// Stand-in for LPWAsset.LowPolyWaterScript (Low Poly Water, asset-store package): Generate builds a flat grid mesh
// of sizeX x sizeZ cells (one unit each, centred on the object) into its MeshFilter, with its material on the renderer.
using UnityEngine;

namespace LPWAsset {
    public class LowPolyWaterScript : MonoBehaviour {
        public Material material;
        public int sizeX = 30;
        public int sizeZ = 30;

        public void Generate() {
            var vertices = new Vector3[(sizeX + 1) * (sizeZ + 1)];
            for (int z = 0; z <= sizeZ; z++) {
                for (int x = 0; x <= sizeX; x++) {
                    vertices[z * (sizeX + 1) + x] = new Vector3(x - sizeX * 0.5f, 0f, z - sizeZ * 0.5f);
                }
            }
            var triangles = new int[sizeX * sizeZ * 6];
            int t = 0;
            for (int z = 0; z < sizeZ; z++) {
                for (int x = 0; x < sizeX; x++) {
                    int i = z * (sizeX + 1) + x;
                    triangles[t++] = i;
                    triangles[t++] = i + sizeX + 1;
                    triangles[t++] = i + 1;
                    triangles[t++] = i + 1;
                    triangles[t++] = i + sizeX + 1;
                    triangles[t++] = i + sizeX + 2;
                }
            }
            var mesh = new Mesh { name = "LowPolyWater" };
            mesh.vertices = vertices;
            mesh.triangles = triangles;
            mesh.RecalculateBounds();
            var filter = GetComponent<MeshFilter>();
            if (filter != null) filter.sharedMesh = mesh;
            var rend = GetComponent<MeshRenderer>();
            if (rend != null && material != null) rend.sharedMaterial = material;
        }
    }
}
