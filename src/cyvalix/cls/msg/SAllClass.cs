/*
 * Carries a set of Class records, written as a count followed by each record; unmarshal makes a
 * new Class per entry and decodes into it.
 */
using System;
using Net;
using Share;
using System.Collections.Generic;
namespace cyvalix.cls.msg
{
	public class SAllClass : Message
	{
		/// <summary>
		/// Class does not override equality, so this set compares by reference and two records with
		/// the same classId are both kept.
		/// </summary>
		public HashSet<Class> classes = new HashSet<Class>();
		public SAllClass()
		{}
		public delegate void Handler(SAllClass msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300010; }
		public override Octets marshal(Octets os)
		{
			os.push(this.classes.Count);
			foreach (var item in this.classes)
			{
				os.push(item);
			}
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			{
				int count=os.pop_int();
				for (int i=0; i<count; ++i)
				{
					Class item=new Class();
					os.pop(item);
					this.classes.Add(item);
				}
			}
			return os;
		}
	}
}
