// Stand-in for UnityEngine.Networking.DownloadHandler (Unity engine): holds the bytes of a finished response.
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler
    {
        public bool isDone { get; private set; }
        public byte[] data { get; private set; }

        public string text
        {
            get { return data == null ? null : Encoding.UTF8.GetString(data); }
        }

        internal void Receive(byte[] bytes)
        {
            data = bytes;
            isDone = true;
        }
    }
}
