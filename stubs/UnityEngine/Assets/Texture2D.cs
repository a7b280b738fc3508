// Stand-in for UnityEngine.Texture2D: a 2D image that knows its width and height and keeps the encoded image it was loaded from; nothing is drawn.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private byte[] m_EncodedData;

        /// <summary>A blank 0x0 texture: what Resources and the filling of serialized fields hand out.</summary>
        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        /// <summary>
        /// Takes a PNG or JPEG image: the texture gets the image's size and keeps its bytes. As in
        /// Unity, data that is not such an image gives false and leaves an 8x8 texture.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            int width;
            int height;
            if (data == null || !(ReadPngSize(data, out width, out height) || ReadJpegSize(data, out width, out height)))
            {
                m_Width = 8;
                m_Height = 8;
                m_EncodedData = null;
                return false;
            }
            m_Width = width;
            m_Height = height;
            m_EncodedData = (byte[])data.Clone();
            return true;
        }

        private static bool ReadPngSize(byte[] d, out int width, out int height)
        {
            width = 0;
            height = 0;
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (d.Length < 24)
            {
                return false;
            }
            for (int i = 0; i < signature.Length; i++)
            {
                if (d[i] != signature[i])
                {
                    return false;
                }
            }
            // The first chunk is IHDR: width and height, big-endian, at bytes 16 and 20.
            width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
            height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
            return width > 0 && height > 0;
        }

        private static bool ReadJpegSize(byte[] d, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
            {
                return false;
            }
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF)
                {
                    return false;
                }
                byte marker = d[i + 1];
                int length = (d[i + 2] << 8) | d[i + 3];
                // Start-of-frame markers (SOF0..SOF15 except DHT, JPG and DAC) carry the size.
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = (d[i + 5] << 8) | d[i + 6];
                    width = (d[i + 7] << 8) | d[i + 8];
                    return width > 0 && height > 0;
                }
                i += 2 + length;
            }
            return false;
        }
    }
}
