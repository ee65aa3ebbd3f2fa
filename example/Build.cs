// What the start's scene builders share: plain ways to make objects, silent clips and UI, and to set a script's
// serialized fields as a saved Unity scene would.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build {
    public static GameObject Obj(string name, Transform parent = null, Vector3 localPosition = default(Vector3)) {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    public static T Obj<T>(string name, Transform parent = null, Vector3 localPosition = default(Vector3)) where T : Component {
        return Obj(name, parent, localPosition).AddComponent<T>();
    }

    // A silent clip of a length.
    public static AudioClip Clip(string name, float seconds) {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static SFXContainer Sfx(string name, float seconds = 1f, bool loop = false) {
        return new SFXContainer { clips = new[] { Clip(name, seconds) }, loop = loop };
    }

    public static Text Text(string name, Transform parent, string text = "") {
        var t = Obj<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static Button Button(string label, Transform parent, UnityAction onClick = null) {
        var b = Obj<Button>(label, parent);
        Text(label + " Text", b.transform, label);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    // Sets a field, public or [SerializeField] private, by name, as the scene file would.
    public static void Set(object target, string field, object value) {
        for (var type = target.GetType(); type != null; type = type.BaseType) {
            var f = type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (f != null) {
                f.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
