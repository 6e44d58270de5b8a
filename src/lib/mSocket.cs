/*
 * Opens a blocking TCP connection in its constructor and exposes data streams over it; a failed
 * connect is only logged, leaving Client and both streams null.
 */
using System;
using System.Net.Sockets;

namespace lib
{
		public class mSocket
    {
        internal TcpClient Client;
        internal MyDataInputStream DataInput;
        internal MyDataOutputStream DataOutput;
		
		
		public mSocket(string host, int port)
        {
		    try
	        {
		    	Client = new TcpClient(host,port);
		        DataInput = new MyDataInputStream(Client.GetStream());
		        // Both streams wrap the same network stream from Client.
		        DataOutput = new MyDataOutputStream(Client.GetStream());
		    }
		    catch (Exception e)
	        {
		    	SupportClass.WriteStackTrace(e);
		    }
		}
		
		public virtual MyDataInputStream InputStream
        {
		    get
	        {
		        return DataInput;
		    }

		}
		
		public virtual MyDataOutputStream OutputStream
        {
		    get
	        {
		        return DataOutput;
		    }

		}
		
		public virtual bool KeepAlive
        {
		    set
	        {
		    }
		}
		
		public virtual void close()
        {
		    // Closes input, then output, then the client; an exception at any step is logged and
		    // the remaining steps are skipped.
		    try
	        {
                DataInput.close();
                DataOutput.close();
                Client.Close();
		    }
		    catch (Exception e)
	        {
				SupportClass.WriteStackTrace(e);
		    }
		}

    }
}
