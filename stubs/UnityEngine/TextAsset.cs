// Stand-in for UnityEngine.TextAsset (Unity engine): the text of a file loaded by Resources.Load.
namespace UnityEngine {
    public class TextAsset : Object {
        readonly string m_Text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text; }
        public string text { get { return m_Text; } }
        public override string ToString() { return m_Text; }
    }
}
