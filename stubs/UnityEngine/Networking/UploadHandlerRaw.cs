// Stand-in for UnityEngine.Networking.UploadHandlerRaw (Unity engine): sends the given bytes.
namespace UnityEngine.Networking
{
    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
            contentType = "application/octet-stream";
        }
    }
}
