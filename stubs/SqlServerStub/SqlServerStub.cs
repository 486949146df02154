// Stand-in for Microsoft SQL Server, which can't be had here. It speaks just enough TDS 7.4 for
// System.Data.SqlClient with Encrypt=false: PRELOGIN (encryption not supported), LOGIN7 (any user,
// answered with ENVCHANGE, LOGINACK and DONE), SQL batch (keeps the batch text and answers DONE, with
// an ERROR token first for a batch holding RAISERROR('text', severity, state)) and ATTENTION (DONE
// with the attention bit). It runs nothing else.
// Start: dotnet run --project stubs/SqlServerStub [-- port]   (listens on 127.0.0.1, port 1433 by default)
// Tests start it in-process: new SqlServerStub() listens on a free loopback port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Stubs
{
	public sealed class SqlServerStub : IDisposable
	{
		static readonly Regex RaiseError = new Regex(@"RAISERROR\s*\(\s*N?'((?:[^']|'')*)'\s*,\s*(\d+)\s*,\s*(\d+)", RegexOptions.IgnoreCase);
		readonly TcpListener listener;
		readonly List<string> batches = new List<string>();
		readonly List<TcpClient> clients = new List<TcpClient>();

		public SqlServerStub(int port = 0)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

		public string ConnectionString { get { return "Data Source=127.0.0.1," + Port + ";User ID=sa;Password=stub;Encrypt=false;Pooling=false"; } }

		/// <summary>Text of every SQL batch received, in order of arrival.</summary>
		public string[] Batches { get { lock (batches) return batches.ToArray(); } }

		public static void Main(string[] args)
		{
			using (SqlServerStub stub = new SqlServerStub(args.Length > 0 ? int.Parse(args[0]) : 1433))
			{
				Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + stub.Port);
				Thread.Sleep(Timeout.Infinite);
			}
		}

		public void Dispose()
		{
			listener.Stop();
			lock (clients)
				foreach (TcpClient client in clients)
					client.Close();
		}

		void Accept()
		{
			try
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					lock (clients)
						clients.Add(client);
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}
			catch (SocketException) { }
			catch (InvalidOperationException) { }
		}

		void Serve(TcpClient client)
		{
			try
			{
				using (client)
				{
					NetworkStream stream = client.GetStream();
					byte type;
					byte[] message;
					while ((message = ReadMessage(stream, out type)) != null)
					{
						MemoryStream reply = new MemoryStream();
						BinaryWriter w = new BinaryWriter(reply, Encoding.Unicode);
						if (type == 0x12)
							// PRELOGIN: VERSION, ENCRYPTION = not supported, INSTOPT, MARS, terminator, then data.
							w.Write(new byte[] { 0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF, 16, 0, 0x07, 0xD0, 0, 0, 2, 0, 0 });
						else if (type == 0x10)
						{
							// LOGIN7: database ENVCHANGE, LOGINACK for TDS 7.4, DONE.
							w.Write((byte)0xE3); w.Write((ushort)(3 + 2 * "master".Length)); w.Write((byte)1);
							w.Write((byte)"master".Length); w.Write("master".ToCharArray()); w.Write((byte)0);
							string name = "SqlServerStub";
							w.Write((byte)0xAD); w.Write((ushort)(10 + 2 * name.Length)); w.Write((byte)1);
							w.Write(new byte[] { 0x74, 0, 0, 4 }); w.Write((byte)name.Length); w.Write(name.ToCharArray());
							w.Write(new byte[] { 16, 0, 0x07, 0xD0 });
							WriteDone(w, 0);
						}
						else if (type == 0x01)
						{
							// SQL batch: ALL_HEADERS (its total length comes first), then UTF-16 text.
							int headers = BitConverter.ToInt32(message, 0);
							string text = Encoding.Unicode.GetString(message, headers, message.Length - headers);
							lock (batches)
								batches.Add(text);
							Match m = RaiseError.Match(text);
							if (m.Success)
								WriteError(w, m.Groups[1].Value.Replace("''", "'"), byte.Parse(m.Groups[2].Value), byte.Parse(m.Groups[3].Value));
							WriteDone(w, m.Success && int.Parse(m.Groups[2].Value) > 10 ? 0x02 : 0);
						}
						else
							// ATTENTION is acknowledged with the attention bit; any other request gets a plain DONE.
							WriteDone(w, type == 0x06 ? 0x20 : 0);
						WritePacket(stream, reply.ToArray());
					}
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
		}

		static void WriteDone(BinaryWriter w, int status)
		{
			w.Write((byte)0xFD); w.Write((ushort)status); w.Write((ushort)0); w.Write(0L);
		}

		static void WriteError(BinaryWriter w, string text, byte severity, byte state)
		{
			// RAISERROR with message text has number 50000; severity 10 and below is an INFO token.
			w.Write((byte)(severity > 10 ? 0xAA : 0xAB));
			w.Write((ushort)(4 + 1 + 1 + 2 + 2 * text.Length + 1 + 1 + 4));
			w.Write(50000); w.Write(state); w.Write(severity);
			w.Write((ushort)text.Length); w.Write(text.ToCharArray());
			w.Write((byte)0); w.Write((byte)0); w.Write(1);
		}

		/// <summary>Reads the packets of one message up to end-of-message; null when the client has gone.</summary>
		static byte[] ReadMessage(Stream stream, out byte type)
		{
			MemoryStream message = new MemoryStream();
			byte[] header = new byte[8];
			do
			{
				type = 0;
				if (stream.ReadAtLeast(header, 8, false) < 8)
					return null;
				type = header[0];
				byte[] data = new byte[(header[2] << 8 | header[3]) - 8];
				stream.ReadExactly(data);
				message.Write(data, 0, data.Length);
			}
			while ((header[1] & 0x01) == 0);
			return message.ToArray();
		}

		static void WritePacket(Stream stream, byte[] data)
		{
			byte[] packet = new byte[data.Length + 8];
			packet[0] = 0x04;
			packet[1] = 0x01;
			packet[2] = (byte)(packet.Length >> 8);
			packet[3] = (byte)packet.Length;
			packet[6] = 1;
			data.CopyTo(packet, 8);
			stream.Write(packet, 0, packet.Length);
		}
	}
}
