using System;
using Net;
using Share;
using System.Collections.Generic;
namespace cyvalix.cls.msg
{
	public class SAllClass : Message
	{
		/// <summary>
		/// Class does not override Equals or GetHashCode, so this set compares by reference and
		/// keeps two classes that have the same classId.
		/// </summary>
		public HashSet<Class> classes = new HashSet<cyvalix.cls.msg.Class>();
		public SAllClass()
		{}
		public delegate void Handler(SAllClass msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300010; }
		public override Octets marshal(Octets os)
		{
			os.push(this.classes.Count);
			foreach (var item_gen3103 in this.classes)
			{
				os.push(item_gen3103);
			}
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			{
				int count_gen3103=os.pop_int();
				for (int i_gen3103=0; i_gen3103<count_gen3103; ++i_gen3103)
				{
					// A new Class is created for each item because pop fills the given instance in
					// place.
					Class item_gen3103=new global::cyvalix.cls.msg.Class();
					os.pop(item_gen3103);
					this.classes.Add(item_gen3103);
				}
			}
			return os;
		}
	}
}
