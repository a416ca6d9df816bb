/*
 * Request with class id, name, description and a set of book ids; the set goes out as a count
 * followed by that many ints.
 */
using System;
using Net;
using Share;
using System.Collections.Generic;
namespace cyvalix.cls.msg
{
	public class CCreateTask : Message
	{
		public int classId;
		public string name = System.String.Empty;
		public string desc = System.String.Empty;
		/// <summary>
		/// Being a set, an id added twice is kept once, so the count pushed equals the number of
		/// distinct ids.
		/// </summary>
		public HashSet<int> bookIds = new HashSet<int>();
		public CCreateTask()
		{}
		public delegate void Handler(CCreateTask msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300011; }
		public override Octets marshal(Octets os)
		{
			os.push(this.classId);
			os.push(this.name);
			os.push(this.desc);
			os.push(this.bookIds.Count);
			foreach (var item in this.bookIds)
			{
				os.push(item);
			}
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			this.classId=os.pop_int();
			this.name=os.pop_string();
			this.desc=os.pop_string();
			{
				// A zero or negative count leaves the set untouched.
				int count=os.pop_int();
				for (int i=0; i<count; ++i)
				{
					int item;
					item=os.pop_int();
					// Adds without clearing, so decoding into a reused instance merges with
					// earlier ids, and ids repeated in the stream are stored once.
					this.bookIds.Add(item);
				}
			}
			return os;
		}
	}
}
