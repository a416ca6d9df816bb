using System;
using System.IO;
using Share;

namespace Net
{
	public interface Manager
	{
		void dispatchMessage(Session session, Message msg);
	}

	/// <summary>
	/// One framing for both ends: int type code, int payload length, payload.
	/// </summary>
	public class Session
	{
		private readonly Stream stream;
		private readonly object sendLock = new object();

		public Manager Manager { get; private set; }

		public Session(Stream stream, Manager manager)
		{
			this.stream = stream;
			Manager = manager;
		}

		/// <summary>
		/// A new instance of the registered class for that code, or null when none is.
		/// </summary>
		public static Message Create(int type)
		{
			foreach (Message m in online.AllClientMsgs.All)
			{
				if (m.getType() == type)
				{
					return (Message)Activator.CreateInstance(m.GetType());
				}
			}
			return null;
		}

		public void Send(Message msg)
		{
			byte[] payload = msg.marshal(new Octets()).getBytes();
			Octets frame = new Octets().push(msg.getType()).push(payload.Length);
			byte[] head = frame.getBytes();
			byte[] all = new byte[head.Length + payload.Length];
			Buffer.BlockCopy(head, 0, all, 0, head.Length);
			Buffer.BlockCopy(payload, 0, all, head.Length, payload.Length);
			lock (sendLock)
			{
				stream.Write(all, 0, all.Length);
				stream.Flush();
			}
		}

		/// <summary>
		/// Blocks for one frame and dispatches it; false at end of stream.
		/// </summary>
		public bool ReadOne()
		{
			byte[] head = new byte[8];
			if (stream.ReadAtLeast(head, 8, false) < 8)
			{
				return false;
			}
			Octets h = new Octets(head);
			int type = h.pop_int();
			byte[] payload = new byte[h.pop_int()];
			if (stream.ReadAtLeast(payload, payload.Length, false) < payload.Length)
			{
				return false;
			}
			Message msg = Create(type);
			if (msg != null)
			{
				msg.unmarshal(new Octets(payload));
				msg.setSession(this);
				Manager.dispatchMessage(this, msg);
			}
			return true;
		}

		public void Close()
		{
			stream.Close();
		}
	}
}
