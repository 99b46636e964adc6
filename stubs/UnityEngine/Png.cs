// Stand-in for Unity's texture import: decodes non-interlaced 8-bit RGB/RGBA PNG files with System.IO.Compression.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    internal static class Png
    {
        /// <summary>All five row filters; the texture's row 0 is the image's bottom row.</summary>
        internal static Texture2D Read(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            int width = 0, height = 0, channels = 3;
            var data = new MemoryStream();
            for (int i = 8; i < b.Length;)
            {
                int length = BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(i)), d = i + 8;
                switch (Encoding.ASCII.GetString(b, i + 4, 4))
                {
                    case "IHDR":
                        width = BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(d));
                        height = BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(d + 4));
                        // Here only color type 6 counts as RGBA, and every other type is decoded
                        // as 8-bit RGB, whereas Unity's importer also reads grayscale, palette and
                        // 16-bit PNGs.
                        channels = b[d + 9] == 6 ? 4 : 3;
                        break;
                    case "IDAT":
                        data.Write(b, d, length);
                        break;
                }
                i = d + length + 4;
            }
            int stride = width * channels;
            var raw = new byte[height * (stride + 1)];
            data.Position = 0;
            using (var z = new ZLibStream(data, CompressionMode.Decompress))
            {
                z.ReadExactly(raw);
            }
            var pixels = new Color[width * height];
            byte[] prev = new byte[stride], row = new byte[stride];
            for (int r = 0; r < height; r++)
            {
                int filter = raw[r * (stride + 1)];
                Array.Copy(raw, r * (stride + 1) + 1, row, 0, stride);
                for (int x = 0; x < stride; x++)
                {
                    int a = x >= channels ? row[x - channels] : 0, up = prev[x], c = x >= channels ? prev[x - channels] : 0, p = a + up - c;
                    int paeth = Math.Abs(p - a) <= Math.Abs(p - up) && Math.Abs(p - a) <= Math.Abs(p - c) ? a
                        : Math.Abs(p - up) <= Math.Abs(p - c) ? up : c;
                    row[x] = (byte)(row[x] + filter switch { 1 => a, 2 => up, 3 => (a + up) / 2, 4 => paeth, _ => 0 });
                }
                for (int x = 0; x < width; x++)
                {
                    float V(int k) => row[x * channels + k] / 255f;
                    pixels[(height - 1 - r) * width + x] = new Color(V(0), V(1), V(2), channels == 4 ? V(3) : 1);
                }
                (prev, row) = (row, prev);
            }
            return new Texture2D(width, height, pixels);
        }
    }
}
