// Stand-in for UnityEngine.ScreenCapture (Unity is not on this machine): no renderer is rebuilt,
// so it writes a blank PNG image of the screen's size.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        /// <summary>
        /// Writes the file during the call, where Unity writes the rendered frame after the current
        /// frame ends. Unity puts relative names under persistentDataPath only on mobile; this stub
        /// does so on every platform.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var file = new BinaryWriter(File.Create(path)))
            {
                file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                var header = new MemoryStream();
                WriteInt(header, Screen.width);
                WriteInt(header, Screen.height);
                header.Write(new byte[] { 8, 0, 0, 0, 0 }, 0, 5);
                WriteChunk(file, "IHDR", header.ToArray());
                var raw = new MemoryStream();
                using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                {
                    byte[] row = new byte[Screen.width + 1];
                    for (int y = 0; y < Screen.height; y++) z.Write(row, 0, row.Length);
                }
                WriteChunk(file, "IDAT", raw.ToArray());
                WriteChunk(file, "IEND", new byte[0]);
            }
        }

        private static void WriteInt(Stream s, int v)
        {
            s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }

        private static void WriteChunk(BinaryWriter file, string type, byte[] data)
        {
            var s = new MemoryStream();
            WriteInt(s, data.Length);
            byte[] body = new byte[4 + data.Length];
            System.Text.Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            s.Write(body, 0, body.Length);
            WriteInt(s, (int)Crc32(body));
            file.Write(s.ToArray());
        }
    }
}
