// Stand-in for UnityEngine.Texture2D (Unity engine): a texture whose pixels live in memory as Colors.
using System;

namespace UnityEngine {
    public class Texture2D : Texture {
        Color[] m_Pixels;

        public Texture2D(int width, int height) {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[width * height];
        }

        int Index(int x, int y) {
            if (wrapMode == TextureWrapMode.Clamp) {
                x = Mathf.Clamp(x, 0, width - 1);
                y = Mathf.Clamp(y, 0, height - 1);
            } else {
                x = ((x % width) + width) % width;
                y = ((y % height) + height) % height;
            }
            return y * width + x;
        }

        public Color GetPixel(int x, int y) { return m_Pixels[Index(x, y)]; }
        public void SetPixel(int x, int y, Color color) { m_Pixels[Index(x, y)] = color; }

        // Takes the size from a PNG header; the pixels are not decoded and stay clear.
        public bool LoadImage(byte[] data) {
            if (data != null && data.Length >= 24 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G') {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
                m_Pixels = new Color[width * height];
            }
            return true;
        }

        // u, v in 0..1 over the whole texture; pixel centres sit at (i + 0.5) / size.
        public Color GetPixelBilinear(float u, float v) {
            float fx = u * width - 0.5f, fy = v * height - 0.5f;
            int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
            float tx = fx - x0, ty = fy - y0;
            Color bottom = Color.LerpUnclamped(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            Color top = Color.LerpUnclamped(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.LerpUnclamped(bottom, top, ty);
        }
    }
}
