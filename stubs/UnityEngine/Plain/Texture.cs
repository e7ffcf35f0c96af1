// Stand-in for Unity's Texture, Texture2D, TextureFormat and Sprite, plain: sizes and rects are kept;
// nothing is drawn, so ReadPixels reads black and EncodeToPNG/EncodeToJPG return a real image file
// of that size, all black.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
    }

    public class Texture : Object
    {
        internal int m_width;
        internal int m_height;

        public virtual int width { get { return m_width; } }
        public virtual int height { get { return m_height; } }
    }

    public sealed class Texture2D : Texture
    {
        /// <summary>A blank placeholder (as Resources gives back).</summary>
        public Texture2D() { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_width = width;
            m_height = height;
        }

        /// <summary>The screen shows nothing here: the pixels stay black.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        /// <summary>A PNG file (8-bit RGB) of this texture: width x height black pixels.</summary>
        public byte[] EncodeToPNG()
        {
            int w = Math.Max(1, m_width), h = Math.Max(1, m_height);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);

            byte[] ihdr = new byte[13];
            PutBE(ihdr, 0, (uint)w);
            PutBE(ihdr, 4, (uint)h);
            ihdr[8] = 8;    // bit depth
            ihdr[9] = 2;    // colour type: RGB
            WriteChunk(png, "IHDR", ihdr);

            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + w * 3];   // filter byte 0, then black pixels
                for (int y = 0; y < h; y++) zs.Write(row, 0, row.Length);
            }
            WriteChunk(png, "IDAT", z.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>A baseline JPEG file (greyscale) of this texture: width x height black pixels.</summary>
        public byte[] EncodeToJPG()
        {
            int w = Math.Max(1, m_width), h = Math.Max(1, m_height);
            MemoryStream jpg = new MemoryStream();
            jpg.Write(new byte[] { 0xFF, 0xD8 }, 0, 2);                         // SOI
            // DQT: table 0, all ones.
            jpg.Write(new byte[] { 0xFF, 0xDB, 0x00, 0x43, 0x00 }, 0, 5);
            for (int i = 0; i < 64; i++) jpg.WriteByte(1);
            // SOF0: 8-bit, h x w, one component (id 1, 1x1 sampling, table 0).
            jpg.Write(new byte[] { 0xFF, 0xC0, 0x00, 0x0B, 0x08,
                (byte)(h >> 8), (byte)h, (byte)(w >> 8), (byte)w, 0x01, 0x01, 0x11, 0x00 }, 0, 13);
            // DHT: the standard luminance DC and AC tables.
            WriteHuffman(jpg, 0x00, DC_COUNTS, DC_VALUES);
            WriteHuffman(jpg, 0x10, AC_COUNTS, AC_VALUES);
            // SOS: one component, tables 0/0, full spectral range.
            jpg.Write(new byte[] { 0xFF, 0xDA, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3F, 0x00 }, 0, 10);

            // Every 8x8 block is black: level-shifted value -128, so the DC coefficient is -1024
            // (category 11) in the first block and unchanged (difference 0) after; no AC terms.
            BitWriter bits = new BitWriter(jpg);
            int blocks = ((w + 7) / 8) * ((h + 7) / 8);
            for (int b = 0; b < blocks; b++)
            {
                if (b == 0)
                {
                    bits.Put(0x1FE, 9);                 // DC category 11
                    bits.Put(-1024 + (1 << 11) - 1, 11); // the value -1024
                }
                else
                {
                    bits.Put(0x0, 2);                   // DC category 0
                }
                bits.Put(0xA, 4);                       // AC end of block
            }
            bits.Flush();
            jpg.Write(new byte[] { 0xFF, 0xD9 }, 0, 2);                         // EOI
            return jpg.ToArray();
        }

        static readonly byte[] DC_COUNTS = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
        static readonly byte[] DC_VALUES = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
        static readonly byte[] AC_COUNTS = { 0, 2, 1, 3, 3, 2, 4, 3, 5, 5, 4, 4, 0, 0, 1, 0x7D };
        static readonly byte[] AC_VALUES =
        {
            0x01, 0x02, 0x03, 0x00, 0x04, 0x11, 0x05, 0x12, 0x21, 0x31, 0x41, 0x06, 0x13, 0x51, 0x61, 0x07,
            0x22, 0x71, 0x14, 0x32, 0x81, 0x91, 0xA1, 0x08, 0x23, 0x42, 0xB1, 0xC1, 0x15, 0x52, 0xD1, 0xF0,
            0x24, 0x33, 0x62, 0x72, 0x82, 0x09, 0x0A, 0x16, 0x17, 0x18, 0x19, 0x1A, 0x25, 0x26, 0x27, 0x28,
            0x29, 0x2A, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3A, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49,
            0x4A, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59, 0x5A, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69,
            0x6A, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7A, 0x83, 0x84, 0x85, 0x86, 0x87, 0x88, 0x89,
            0x8A, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9A, 0xA2, 0xA3, 0xA4, 0xA5, 0xA6, 0xA7,
            0xA8, 0xA9, 0xAA, 0xB2, 0xB3, 0xB4, 0xB5, 0xB6, 0xB7, 0xB8, 0xB9, 0xBA, 0xC2, 0xC3, 0xC4, 0xC5,
            0xC6, 0xC7, 0xC8, 0xC9, 0xCA, 0xD2, 0xD3, 0xD4, 0xD5, 0xD6, 0xD7, 0xD8, 0xD9, 0xDA, 0xE1, 0xE2,
            0xE3, 0xE4, 0xE5, 0xE6, 0xE7, 0xE8, 0xE9, 0xEA, 0xF1, 0xF2, 0xF3, 0xF4, 0xF5, 0xF6, 0xF7, 0xF8,
            0xF9, 0xFA,
        };

        static void WriteHuffman(Stream s, byte classAndId, byte[] counts, byte[] values)
        {
            int len = 2 + 1 + 16 + values.Length;
            s.Write(new byte[] { 0xFF, 0xC4, (byte)(len >> 8), (byte)len, classAndId }, 0, 5);
            s.Write(counts, 0, 16);
            s.Write(values, 0, values.Length);
        }

        sealed class BitWriter
        {
            readonly Stream m_out;
            int m_acc, m_count;
            public BitWriter(Stream s) { m_out = s; }
            public void Put(int code, int length)
            {
                for (int i = length - 1; i >= 0; i--)
                {
                    m_acc = (m_acc << 1) | ((code >> i) & 1);
                    if (++m_count == 8) Emit();
                }
            }
            void Emit()
            {
                m_out.WriteByte((byte)m_acc);
                if (m_acc == 0xFF) m_out.WriteByte(0);  // byte stuffing
                m_acc = 0; m_count = 0;
            }
            public void Flush()
            {
                while (m_count != 0) { m_acc = (m_acc << 1) | 1; if (++m_count == 8) Emit(); }
            }
        }

        static void PutBE(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            PutBE(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
            foreach (byte x in data) crc = Crc(crc, x);
            byte[] tail = new byte[4];
            PutBE(tail, 0, ~crc);
            s.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }

    public sealed class Sprite : Object
    {
        private Rect m_rect;
        private Texture2D m_texture;

        /// <summary>A blank placeholder (as Resources gives back).</summary>
        public Sprite() { }

        public Rect rect { get { return m_rect; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { m_texture = texture, m_rect = rect };
        }
    }
}
