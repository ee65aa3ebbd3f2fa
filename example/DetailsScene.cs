// "Islands_Details": trees and rocks with the shaders the instanced renderer batches, and a spinning windmill whose
// blades keep their batch handle through a BatchHookGrabber.
using UnityEngine;
using static Build;

public static class DetailsScene {
    public static void Build() {
        var mesh = Cube();
        // Shaders are looked up by name at run time, and Mat names each material after its shader.
        Material trees = Mat("Custom/Trees"), rocks = Mat("Custom/GradientVertex_Rock"), blades = Mat("Custom/GradientVertex");
        for (int i = 0; i < 12; i++) {
            var side = i % 2 == 0 ? -1f : 1f;
            // Trees alternate sides, with even indices at negative x, and sit 40, 50 or 60 from
            // the line according to i % 3. Tree 3 is at (40, 10, 120) and tree 4 at (-50, 10,
            // 160).
            Detail("Tree " + i, new Vector3(side * (40f + 10f * (i % 3)), 10f, 40f * i), new Vector3(4f, 20f, 4f), mesh, trees);
        }
        for (int i = 0; i < 4; i++)
            Detail("Rock " + i, new Vector3(70f - 40f * i, 3f, 100f + 90f * i), new Vector3(8f, 6f, 7f), mesh, rocks);
        var windmill = Detail("Windmill Blades", new Vector3(-50f, 40f, 200f), new Vector3(2f, 30f, 1f), mesh, blades);
        windmill.AddComponent<BatchHookGrabber>();
        // The spinner's one group rotates the blades' own transform at speed 20, about the z axis
        // set on the next line.
        windmill.AddComponent<Spinner>().ObjectGroups = new[] { new Spinner.RotationInfo { Objects_Rigid = windmill.transform, speed = 20f } };
        windmill.GetComponent<Spinner>().Direction = new Vector3(0f, 0f, 1f);
    }

    static Material Mat(string shader) {
        return new Material(Shader.Find(shader)) { name = shader };
    }

    static GameObject Detail(string name, Vector3 position, Vector3 scale, Mesh mesh, Material material) {
        var go = Obj(name, null, position);
        go.transform.localScale = scale;
        go.AddComponent<MeshFilter>().sharedMesh = mesh;
        go.AddComponent<MeshRenderer>().sharedMaterial = material;
        return go;
    }

    // A unit cube, centred.
    static Mesh Cube() {
        var vertices = new Vector3[8];
        // Bits 0, 1 and 2 of i choose x, y and z, each either -0.5 or 0.5. Vertex 5 (binary 101)
        // is (0.5, -0.5, 0.5).
        for (int i = 0; i < 8; i++)
            vertices[i] = new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f);
        return new Mesh {
            name = "Cube", vertices = vertices,
            triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 }
        };
    }
}
