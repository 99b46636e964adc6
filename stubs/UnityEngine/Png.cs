// Stand-in for Unity's texture import: decodes non-interlaced PNG files (8-bit grey/RGB/RGBA, palette) with System.IO.Compression.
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
            int width = 0, height = 0, depth = 0, colorType = 0;
            byte[] palette = null, alphas = null;
            var data = new MemoryStream();
            for (int i = 8; i < b.Length;)
            {
                int length = BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(i)), d = i + 8;
                switch (Encoding.ASCII.GetString(b, i + 4, 4))
                {
                    case "IHDR":
                        width = BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(d));
                        height = BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(d + 4));
                        (depth, colorType) = (b[d + 8], b[d + 9]);
                        break;
                    case "PLTE":
                        palette = b[d..(d + length)];
                        break;
                    case "tRNS":
                        alphas = b[d..(d + length)];
                        break;
                    case "IDAT":
                        data.Write(b, d, length);
                        break;
                }
                i = d + length + 4;
            }
            int channels = colorType switch { 2 => 3, 4 => 2, 6 => 4, _ => 1 };
            int bpp = Math.Max(1, channels * depth / 8), stride = (width * channels * depth + 7) / 8;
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
                    int a = x >= bpp ? row[x - bpp] : 0, up = prev[x], c = x >= bpp ? prev[x - bpp] : 0, p = a + up - c;
                    int paeth = Math.Abs(p - a) <= Math.Abs(p - up) && Math.Abs(p - a) <= Math.Abs(p - c) ? a
                        : Math.Abs(p - up) <= Math.Abs(p - c) ? up : c;
                    row[x] = (byte)(row[x] + filter switch { 1 => a, 2 => up, 3 => (a + up) / 2, 4 => paeth, _ => 0 });
                }
                for (int x = 0; x < width; x++)
                {
                    int s = depth == 8 ? row[x * channels] : (row[x * depth / 8] >> (8 - depth - x * depth % 8)) & ((1 << depth) - 1);
                    float V(int k) => row[x * channels + k] / 255f;
                    pixels[(height - 1 - r) * width + x] = colorType switch
                    {
                        2 => new Color(V(0), V(1), V(2)),
                        3 => new Color(palette[3 * s] / 255f, palette[3 * s + 1] / 255f, palette[3 * s + 2] / 255f,
                            alphas != null && s < alphas.Length ? alphas[s] / 255f : 1),
                        4 => new Color(V(0), V(0), V(0), V(1)),
                        6 => new Color(V(0), V(1), V(2), V(3)),
                        _ => new Color(s / ((1 << depth) - 1f), s / ((1 << depth) - 1f), s / ((1 << depth) - 1f)),
                    };
                }
                (prev, row) = (row, prev);
            }
            return new Texture2D(width, height, pixels);
        }
    }
}
