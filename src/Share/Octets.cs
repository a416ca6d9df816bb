/*
 * Serialises values into a growable byte array and reads them back in write order from a separate
 * read position. The Marshal overloads let a type marshal or unmarshal itself on the same buffer.
 */
using System;
using System.Text;

namespace Share
{
	/// <summary>
	/// FIFO byte buffer with its own read position; big-endian, string = int byte length + UTF-8.
	/// </summary>
	public class Octets
	{
		private byte[] data;
		private int count;
		private int pos;

		public Octets() : this(new byte[0]) {}

		public Octets(byte[] bytes)
		{
			data = bytes;
			count = bytes.Length;
		}

		private void write(byte[] b)
		{
			if (count + b.Length > data.Length)
			{
				// Grows to the needed size or to twice plus 16, whichever is larger. For example,
				// with 4 of 4 bytes used, writing 4 more gives 24 slots.
				Array.Resize(ref data, Math.Max(count + b.Length, data.Length * 2 + 16));
			}
			Buffer.BlockCopy(b, 0, data, count, b.Length);
			count += b.Length;
		}

		private long read(int n)
		{
			if (pos + n > count)
			{
				throw new IndexOutOfRangeException("Octets underflow");
			}
			long v = 0;
			for (int i = 0; i < n; ++i)
			{
				// Bytes are folded most significant first. pop_int's cast restores the sign, so FF
				// FF FF FF reads as -1.
				v = (v << 8) | data[pos++];
			}
			return v;
		}

		public Octets push(int v)
		{
			write(new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
			return this;
		}

		public Octets push(long v)
		{
			// The high half is written first, matching read(8)'s order.
			push((int)(v >> 32));
			return push((int)v);
		}

		public Octets push(bool v)
		{
			write(new byte[] { (byte)(v ? 1 : 0) });
			return this;
		}

		public Octets push(string v)
		{
			byte[] b = Encoding.UTF8.GetBytes(v);
			push(b.Length);
			write(b);
			return this;
		}

		public Octets push(Marshal m)
		{
			return m.marshal(this);
		}

		public int pop_int()
		{
			return (int)read(4);
		}

		public long pop_long()
		{
			return read(8);
		}

		public bool pop_bool()
		{
			return read(1) != 0;
		}

		public string pop_string()
		{
			int n = pop_int();
			if (n < 0 || pos + n > count)
			{
				throw new IndexOutOfRangeException("Octets underflow");
			}
			string s = Encoding.UTF8.GetString(data, pos, n);
			pos += n;
			return s;
		}

		public Octets pop(Marshal m)
		{
			return m.unmarshal(this);
		}

		public byte[] getBytes()
		{
			// Only unread bytes, from pos to count, are copied.
			byte[] b = new byte[count - pos];
			Buffer.BlockCopy(data, pos, b, 0, b.Length);
			return b;
		}
	}
}
