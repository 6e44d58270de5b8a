/*
 * One message between the client and the server: a command byte and a payload. A message made to
 * be sent is written through writer(); a received one is read through reader(), which is seekable
 * and knows how many bytes are left.
 */
using System.IO;
using lib;

namespace network
{
    public class Message
    {
        public sbyte command;
        private MemoryStream os;
        private MyDataOutputStream dos;
        private MyDataInputStream dis;

        public Message(int command)
        {
            this.command = (sbyte)command;
            this.os = new MemoryStream();
            this.dos = new MyDataOutputStream(os);
        }

        public Message(int command, byte[] data)
        {
            this.command = (sbyte)command;
            this.dis = new MyDataInputStream(new MemoryStream(data));
        }

        public MyDataInputStream reader()
        {
            return dis;
        }

        public MyDataOutputStream writer()
        {
            return dos;
        }

        public byte[] getData()
        {
            return os.ToArray();
        }
    }
}
