/*
 * Describes an issue marker placed in a scene, with its name, position, rotation, style and scene
 * name. ToJson and Parse round-trip it through JSON. Each vector is stored as one "x,y,z" string,
 * written and read with the invariant culture, and ToJson writes exactly the keys Parse reads.
 * IssueStyles and IssueStyleColors both have six entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace Vanadium
{
    public class GameData
    {
        public static readonly string FieldCode = "10037";
        public static readonly string[] IssueStyles = { "All", "None", "Placement", "Polish", "Remove", "Aesthetic" };
        public static readonly Color[] IssueStyleColors = { new Color(0.7f, 0.7f, 0.7f), new Color(0.7f, 0.7f, 0.7f), new Color(0.2862745f, 0.4509804f, 0.8235294f), new Color(0.2074137f, 0.7452830f, 0.6037626f), new Color(0.8235294f, 0.2862745f, 0.2862745f), new Color(0.8235294f, 0.6666667f, 0.2862745f) };
        public string Name;
        public Vector3 Position;
        public Vector3 Rotation;
        public string Style;
        public string Scene;

        /// <summary>
        /// These defaults match the fallbacks Parse uses when the style or scene entry is null.
        /// </summary>
        public GameData(string name, Vector3 position, Vector3 rotation, string issueStyle = "None", string scene = "All")
        {
            Name = name;
            Position = position;
            Rotation = rotation;
            Style = issueStyle;
            Scene = scene;
        }

        public static GameData Parse(Dictionary<string, object> json)
        {
            // A null dictionary gives a null result rather than an exception, so callers must
            // check for it.
            if (json == null)
            {
                return null;
            }

            var name = WebUtils.Get(json, "name").ToString();
            // For example, "1.5,2,-3" splits into three parts, which become (1.5, 2, -3). Fewer
            // than three parts throws IndexOutOfRangeException, and any parts after the third are
            // ignored.
            var positionsString = WebUtils.Get(json, "position").ToString().Split(',');
            var rotationsString = WebUtils.Get(json, "rotation").ToString().Split(',');
            var styleString = WebUtils.Get(json, "style");
            // A null style falls back to IssueStyles[1], "None", and a null scene falls back to
            // "All".
            var style = styleString != null ? WebUtils.Get(json, "style").ToString() : IssueStyles[1];
            var sceneString = WebUtils.Get(json, "scene");
            var scene = sceneString != null ? WebUtils.Get(json, "scene").ToString() : "All";

            // The invariant culture always reads '.' as the decimal point, whatever the machine's
            // locale. This matters because a comma in the number would clash with the comma
            // separator.
            var position = new Vector3(float.Parse(positionsString[0], CultureInfo.InvariantCulture), float.Parse(positionsString[1], CultureInfo.InvariantCulture), float.Parse(positionsString[2], CultureInfo.InvariantCulture));
            var rotation = new Vector3(float.Parse(rotationsString[0], CultureInfo.InvariantCulture), float.Parse(rotationsString[1], CultureInfo.InvariantCulture), float.Parse(rotationsString[2], CultureInfo.InvariantCulture));
            return new GameData(name, position, rotation, style, scene);
        }

        public static string ToJson(GameData data)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();

            json.Add("name", data.Name);
            // A Position of (1.5, 2, -3) becomes "1.5,2,-3". The invariant culture never writes a
            // comma inside a number, so Parse can split the string safely.
            var posString = data.Position.x.ToString(CultureInfo.InvariantCulture) + "," + data.Position.y.ToString(CultureInfo.InvariantCulture) + "," + data.Position.z.ToString(CultureInfo.InvariantCulture);
            json.Add("position", posString);
            var rotString = data.Rotation.x.ToString(CultureInfo.InvariantCulture) + "," + data.Rotation.y.ToString(CultureInfo.InvariantCulture) + "," + data.Rotation.z.ToString(CultureInfo.InvariantCulture);
            json.Add("rotation", rotString);
            json.Add("style", data.Style);
            json.Add("scene", data.Scene);

            // Dictionary.Add would throw on a duplicate key, but each of the five keys is added
            // once.
            return MiniJSON.Json.Serialize(json);
        }
    }
}
