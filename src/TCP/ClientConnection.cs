/*
 * Keeps one TCP connection to a game server and moves packets over it on background threads.
 * getConnection creates the single instance, whose constructor connects on its own thread.
 * connectSV then starts a reader thread that hands the stream to SecurePacketReader, and a writer
 * thread that drains a shared queue of Packets filled by writeMessage. Static flags coordinate the
 * threads: running ends both loops for good, runningGame pauses them during a reconnect or after a
 * read failure, and needConnect blocks new instances while a connect is in progress. reConnectSV
 * swaps the socket and writer and reuses threads that are still registered.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using System.IO;
using System.Text;
namespace TCP
{
	class ClientConnection
	{
		public int port;
		public string domain;
		public static TcpClient client = null;
		public static ClientConnection instance = null;
		/// <summary>
		/// Outgoing queue shared by writeMessage callers and the writer thread; adds, removes and
		/// clears take its lock.
		/// </summary>
		private static List<Packet> messageSentBuffer = null;
		public bool connect;
		/// <summary>
		/// Set to 1 after a failed connect and to 0 after a successful one.
		/// </summary>
		public int errorConnection;
		public bool getDataThreadAlive = false;
		public bool sendDataThreadAlive = false;
		/// <summary>
		/// Created lazily on the current stream, then closed and nulled on reconnect or close, so
		/// the next send wraps the new socket.
		/// </summary>
		public static BinaryWriter writer = null;
		public static Thread connectServer = null;
		public static bool needConnect = false;
		public static Thread getDataMain = null;
		public static Thread sendDataMain = null;

		/// <summary>
		/// Connects on a separate thread, so the constructor returns before the socket is ready;
		/// connect turns true only when connectSV succeeds.
		/// </summary>
		private ClientConnection(string _domain, int _port)
		{
			this.port = _port;
			this.domain = _domain;
			if(null == connectServer || !connectServer.IsAlive)
				connectServer = new Thread(new ThreadStart(connectSV)); 
			connectServer.Start();        
		}
		public static bool runningGame = true;
		private static bool running = true;
		/// <summary>
		/// Clearing runningGame first makes both worker loops idle while the socket is swapped.
		/// Reads instance's domain and port, so instance must be set. On success the queued packets
		/// are discarded.
		/// </summary>
		public static void reConnectSV()
		{
			runningGame = false;
			if(writer != null)
				{
					writer.Close();
					writer = null;
				}
			try
			{
				needConnect = true;

				if(client != null)
					client.Close();
				client = new TcpClient();
				
				// KeepAlive lets the OS probe an idle link; NoDelay turns off Nagle batching so
				// small packets go out at once.
				client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
				client.NoDelay = true;
				client.Connect(instance.domain, instance.port);
				instance.errorConnection = 0;
				instance.connect = true;
				if(messageSentBuffer != null)
				{
					
					lock(messageSentBuffer) messageSentBuffer.Clear();
				}else{
					messageSentBuffer = new List<Packet>();
				}
				runningGame = true;
			 	// getDataMain is nulled when the reader thread exits on an error, so only a dead
			 	// reader is replaced; a living reader keeps running on the new client.
			 	if(getDataMain == null)
				{
					getDataMain = new Thread(new ThreadStart(readDataThread)); 
					getDataMain.Name = "GetData";
					getDataMain.Start(); 
				}
				if(sendDataMain == null)
				{
					sendDataMain = new Thread(new ThreadStart(writeDataThread)); 
					sendDataMain.Name = "Send Data";
					sendDataMain.Start(); 
				}
				Debug.Log("Call Reconnect");

			}
			catch(Exception e)
			{
				Debug.Log(e.Message.ToString() + " loi server ");
				instance.errorConnection = 1;
				instance.connect = false;
				client.Close();
			}
			finally
			{
                needConnect = false;
			}
		}
		
		public void connectSV()
		{
			try{

                needConnect = true;
                client = new TcpClient();

                client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                client.NoDelay = true;
                client.Connect(domain, port);
                errorConnection = 0;
                connect = true;
                if (messageSentBuffer != null)
                {

                    lock(messageSentBuffer) messageSentBuffer.Clear();
                }
                else
                {
                    messageSentBuffer = new List<Packet>();
                }
                // A connection made after closeConnection runs its threads again.
                running = true;
                runningGame = true;
                getDataMain = new Thread(new ThreadStart(readDataThread));
                getDataMain.Name = "GetData";
                getDataMain.Start();
                sendDataMain = new Thread(new ThreadStart(writeDataThread));
                sendDataMain.Name = "Send Data";
                sendDataMain.Start();
			}
			catch(Exception e)
			{
				Debug.Log(e.Message.ToString() + " loi server ");
				errorConnection = 1;
				connect = false;
				client.Close();
			}
			finally
			{
                // Reset on success and failure alike, so getConnection can create an instance
                // again.
                needConnect = false;
			}
		}
		
		public static void closeConnection()
		{
			// Both worker loops stop at their next check; nulling instance lets getConnection
			// build a fresh connection.
			running = false;
            ConfigPlatform.closeSocket();
			Debug.Log("Close Connection");
			if(client != null)
				client.Close();
			instance = null;
			if(writer != null)
				writer.Close();
			writer = null;

		}
		
		public static ClientConnection getConnection(String _domain, int _port)
		{
			// Returns the existing instance if there is one. With no instance while a connect is
			// in progress, it returns null.
			if (instance == null && !needConnect)
			{
				instance = new ClientConnection(_domain , _port);  
			}
			
			return instance;
		}
		public static ClientConnection getInstance()
		{
			return instance;
		}
		/// <summary>
		/// Packets are queued only while connected; otherwise they are dropped with no error.
		/// Sending happens later on the writer thread.
		/// </summary>
		public static void writeMessage(int type, byte[] body , TID from, TID to)
		{
			Packet message = new Packet(type , Config.sessionId, from, to);
			message.setBody(body);
			if(messageSentBuffer != null && instance != null && instance.connect)
				lock(messageSentBuffer) messageSentBuffer.Add(message);
		}
		
		/// <summary>
		/// Same as the overload above, but stamps the packet with the given sessionId instead of
		/// Config.sessionId.
		/// </summary>
		public static void writeMessage(int type, byte[] body , TID from, TID to, int sessionId)
		{
			Packet message = new Packet(type , sessionId, from, to);
			message.setBody(body);
			if(messageSentBuffer != null && instance != null && instance.connect)
					lock(messageSentBuffer) messageSentBuffer.Add(message);
		}
		
		// chay thread doc data sv
		public static void readDataThread()
		{
			while(running)
			{
				try
				{
					// While paused, the loop polls every 200 ms. A failed read closes and clears
					// the shared reader and pauses both threads until a reconnect sets runningGame
					// again.
					if(runningGame)
					{
						if(instance != null && client.GetStream().CanRead)
						{
							try
							{
								SecurePacketReader.packetReader(client.GetStream());
							}
							catch(Exception e)
							{
								Debug.LogError("Loi cho read roi "+e.Message+e.StackTrace);
								SecurePacketReader.reader.Close();
								SecurePacketReader.reader = null;
								runningGame = false;
							}
						}
					}
					else
						Thread.Sleep(200);
				}
				catch(Exception e)
				{
					Debug.LogException(e);
					// The reader lets go (as on a failed read), so a reconnect starts a new one.
					getDataMain = null;
					runningGame = false;
					break ;
				}
				
			}
			
		}
		
		// chay thread send Data
		public static void writeDataThread()
		{
			// Sends at most one packet per 200 ms cycle; for example, five queued packets take at
			// least a second to drain.
			while(running)
			{
				try
				{
                    if (runningGame)
                    {
                        if (messageSentBuffer.Count > 0)
                        {
							writeEncryptedData();
                        }
                    }
					Thread.Sleep(200);
				}
				catch(ThreadAbortException)
				{
					break;
				}
				// A write on a dropped connection: the thread goes on for the next connection.
				catch(Exception e)
				{
					Debug.LogException(e);
					Thread.Sleep(200);
				}
				
			}
			
		}
		
		private static void writeData()
		{
			Packet message = messageSentBuffer[0];
			if( instance !=null && instance.connect && client.GetStream() != null)
			{
				if(writer == null)
                {

                    writer = new BinaryWriter(client.GetStream());
                }
				 
				// from, to tach rieng serialize
				byte[] messageFrom = tofu.god.serialization.SerializationUtil.Serialize(message.from);
				byte[] messageTo = tofu.god.serialization.SerializationUtil.Serialize(message.to);

				writer.Write(Packet.PROTOCOL_IDENTIFIER);
				writeInt(message.type);
				writeInt(message.sessionId);
				
				writeInt(message.getLength() + messageFrom.Length + messageTo.Length);
				
				// Check connect
				writeInt(32454);
				
				writer.Write(messageFrom);
				writer.Write(messageTo);
				writer.Write(message.getBody());

				writer.Flush();

                if (message.type != 3)
                {
                    Debug.Log("Send >>>>>> " + message.type);
                }

			}

			messageSentBuffer.Remove(message);
		}

		/// <summary>
		/// Takes the oldest packet, writes it, then removes it. The lock is held only around the
		/// read and the remove. When not connected, the packet is still removed and so never sent.
		/// </summary>
		private static void writeEncryptedData()
		{
			Packet message;
			lock(messageSentBuffer) message = messageSentBuffer[0];
			if( instance !=null && instance.connect && client.GetStream() != null)
			{
				if(writer == null)
				{
					
					writer = new BinaryWriter(client.GetStream());
				}
				
				// from, to tach rieng serialize
				byte[] messageFrom = tofu.god.serialization.SerializationUtil.Serialize(message.from);
				byte[] messageTo = tofu.god.serialization.SerializationUtil.Serialize(message.to);
				int messageBodyLength = message.getLength () + messageFrom.Length + messageTo.Length;
			
				// The header is the protocol identifier (XORed when a session key exists), then
				// four big-endian ints: type, sessionId plus type, body length plus 123, and
				// 32454. Example: type 5, sessionId 100, with from and to of 8 bytes each and
				// getLength() 40, gives 5, 105, 179, 32454.
				if (Config.sessionKey != null) {
					// ENCRYPTED  
					writer.Write(encrypt(Packet.PROTOCOL_IDENTIFIER));
				} else {
					writer.Write(Packet.PROTOCOL_IDENTIFIER);
				}
				writeInt(message.type);
				writeInt(message.sessionId + message.type);                
				writeInt(messageBodyLength + 123);
				writeInt(32454);
				// The from, to and body bytes are XORed as one block only when a session key
				// exists, the type is neither 10 nor 3, and the combined length is at most 1024;
				// otherwise they go out plain.
				if (message.type != 10 && message.type != 3 && ((messageBodyLength) <= 1024) && Config.sessionKey != null) {
					MemoryStream mStream = new MemoryStream();
					BinaryWriter bWriter = new BinaryWriter(mStream);
					bWriter.Write(messageFrom);
					bWriter.Write(messageTo);
					bWriter.Write(message.getBody());
					writer.Write(encrypt(mStream.ToArray()));
					mStream.Flush();
					bWriter.Close();
				} else {
					writer.Write(messageFrom);
					writer.Write(messageTo);
					writer.Write(message.getBody());
				}
				
				writer.Flush();
				if (message.type != 3) {
					Debug.Log("Send >>>>>> " + message.type);
				}
				
			}
			
			lock(messageSentBuffer) messageSentBuffer.Remove(message);
		}
		
		
		/// <summary>
		/// XORs each byte with the session key, repeating the key; with a 4-byte key, byte 5 uses
		/// key[1]. Applying it twice returns the input, and it needs a non-empty Config.sessionKey.
		/// </summary>
		public static byte[] encrypt(byte[] data)
		{
		  byte[] result = new byte[data.Length];
			for (int i = 0; i < data.Length; i += 1){
				result [i] = (byte)(data[i] ^ Config.sessionKey[i % Config.sessionKey.Length]) ;
			}
			return result;
		}
		
		public static void  writeInt(int value)
		{
			// BitConverter uses machine byte order; reversing gives big-endian on little-endian
			// machines, so 1 is written as 00 00 00 01.
			byte[] bytes = System.BitConverter.GetBytes(value);
			Array.Reverse(bytes);
			writer.Write(bytes);
		}
		
		public static void writeFloat(float value)
		{
			// Same reversed byte order for the 4-byte float.
			byte[] bytes = System.BitConverter.GetBytes(value);
			Array.Reverse(bytes);
			writer.Write(bytes);
		}
		
		public void writeString(string value)
		{				
			// The prefix counts UTF-8 bytes, not characters; for example, "é" gives 2.
			int length = Encoding.UTF8.GetByteCount(value);
		  	writeInt(length);
			
			byte[] bytes = Encoding.UTF8.GetBytes(value);
			writer.Write(bytes);
		}
		
		/// <summary>
		/// Only forgets the instance; the socket and threads stay as they are.
		/// </summary>
		public static void close()
		{
			instance = null;
		}
		
		public static void socketClose()
		{
			
			// Stops both loops and closes the socket but leaves instance set, so getConnection
			// keeps returning it.
			running = false;
			
			client.Close();
		}
		
		
		// function for WP8 
		public void TcpWp8Receive(byte[] data)
		{
			
		}
	}
}
