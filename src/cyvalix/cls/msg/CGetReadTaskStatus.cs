/*
 * Request carrying a set of book ids, written as a count then each id; with an empty set only the
 * zero count is pushed.
 */
using System;
using Net;
using Share;
using System.Collections.Generic;
namespace cyvalix.cls.msg
{
	public class CGetReadTaskStatus : Message
	{
		public HashSet<int> bookIds = new HashSet<int>();
		public CGetReadTaskStatus()
		{}
		public delegate void Handler(CGetReadTaskStatus msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300016; }
		public override Octets marshal(Octets os)
		{
			os.push(this.bookIds.Count);
			foreach (var item in this.bookIds)
			{
				os.push(item);
			}
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			{
				// Non-positive counts skip the loop; ids repeated in the stream are stored once,
				// and earlier contents of the set are kept.
				int count=os.pop_int();
				for (int i=0; i<count; ++i)
				{
					int item;
					item=os.pop_int();
					this.bookIds.Add(item);
				}
			}
			return os;
		}
	}
}
