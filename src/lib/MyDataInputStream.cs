/*
 * Reads big-endian values from a stream, as Java's DataInputStream does. available and Position need
 * a seekable stream (a message payload, a bundled resource); the other reads work on any stream and
 * throw EndOfStreamException when the bytes run out.
 */
using System.IO;
using System.Text;

namespace lib
{
    public class MyDataInputStream
    {
        private Stream s;

        public MyDataInputStream(Stream s)
        {
            this.s = s;
        }

        public int available()
        {
            return (int)(s.Length - s.Position);
        }

        public long Position
        {
            get { return s.Position; }
            set { s.Position = value; }
        }

        public int read(byte[] buf, int off, int len)
        {
            return s.Read(buf, off, len);
        }

        public void readFully(byte[] buf)
        {
            s.ReadExactly(buf, 0, buf.Length);
        }

        public int readUnsignedByte()
        {
            int b = s.ReadByte();
            if (b < 0)
            {
                throw new EndOfStreamException();
            }
            return b;
        }

        public sbyte readByte()
        {
            return (sbyte)readUnsignedByte();
        }

        public bool readBoolean()
        {
            return readUnsignedByte() != 0;
        }

        public short readShort()
        {
            return (short)(readUnsignedByte() << 8 | readUnsignedByte());
        }

        public int readInt()
        {
            return readShort() << 16 | (ushort)readShort();
        }

        /// <summary>
        /// A two-byte length, then that many bytes of UTF-8.
        /// </summary>
        public string readUTF()
        {
            byte[] b = new byte[(ushort)readShort()];
            readFully(b);
            return Encoding.UTF8.GetString(b);
        }

        public void close()
        {
            s.Close();
        }
    }
}
