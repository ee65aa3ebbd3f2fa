// Stand-in for UnityEngine.ScreenCapture (Unity engine): writes a blank PNG of the screen's size.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine {
    public static class ScreenCapture {
        public static void CaptureScreenshot(string filename, int superSize = 1) {
            int w = Screen.width * superSize, h = Screen.height * superSize;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true)) {
                var row = new byte[1 + w * 3];
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new MemoryStream();
            WriteInt(ihdr, w);
            WriteInt(ihdr, h);
            ihdr.Write(new byte[] { 8, 2, 0, 0, 0 });
            Chunk(png, "IHDR", ihdr.ToArray());
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            string dir = Path.GetDirectoryName(Path.GetFullPath(filename));
            Directory.CreateDirectory(dir);
            // The file is written at once with blank pixels, whereas Unity captures the rendered
            // frame at the end of the frame.
            File.WriteAllBytes(filename, png.ToArray());
            Debug.Log("Screenshot: " + filename);
        }

        static void WriteInt(Stream s, int v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }); }

        static void Chunk(Stream s, string type, byte[] data) {
            WriteInt(s, data.Length);
            byte[] t = Encoding.ASCII.GetBytes(type);
            s.Write(t);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (byte[] part in new[] { t, data })
                foreach (byte b in part) {
                    crc ^= b;
                    for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            WriteInt(s, (int)~crc);
        }
    }
}
