/*
 * Writes big-endian values to a stream, as Java's DataOutputStream does; the counterpart of
 * MyDataInputStream.
 */
using System.IO;
using System.Text;

namespace lib
{
    /// <summary>
    /// Every multi-byte value is written high byte first, one byte at a time: writeByte keeps the
    /// low 8 bits, writeShort writes v &gt;&gt; 8 and then v, and writeInt writes two such shorts,
    /// so writeInt(0x01020304) writes 01 02 03 04.
    /// </summary>
    public class MyDataOutputStream
    {
        private Stream s;

        public MyDataOutputStream(Stream s)
        {
            this.s = s;
        }

        public void write(byte[] buf)
        {
            s.Write(buf, 0, buf.Length);
        }

        public void writeByte(int v)
        {
            s.WriteByte((byte)v);
        }

        public void writeBoolean(bool v)
        {
            writeByte(v ? 1 : 0);
        }

        public void writeShort(int v)
        {
            writeByte(v >> 8);
            writeByte(v);
        }

        public void writeInt(int v)
        {
            writeShort(v >> 16);
            writeShort(v);
        }

        public void writeUTF(string v)
        {
            byte[] b = Encoding.UTF8.GetBytes(v);
            // The prefix counts UTF-8 bytes, not characters; beyond 65535 bytes only its low 16
            // bits are written.
            writeShort(b.Length);
            write(b);
        }

        public void flush()
        {
            s.Flush();
        }

        public void close()
        {
            s.Close();
        }
    }
}
