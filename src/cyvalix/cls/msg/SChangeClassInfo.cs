/*
 * Holds CChangeClassInfo's class id, name and grade but prefixes them with a success flag, so the
 * two layouts are not interchangeable even though the trailing fields match.
 */
using System;
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class SChangeClassInfo : Message
	{
		public bool success;
		public int classId;
		/// <summary>
		/// Empty string, not null, until assigned.
		/// </summary>
		public string name = System.String.Empty;
		public int grade;
		public SChangeClassInfo()
		{}
		public delegate void Handler(SChangeClassInfo msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x30000c; }
		public override Octets marshal(Octets os)
		{
			os.push(this.success);
			os.push(this.classId);
			os.push(this.name);
			os.push(this.grade);
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			this.success=os.pop_bool();
			this.classId=os.pop_int();
			this.name=os.pop_string();
			this.grade=os.pop_int();
			return os;
		}
	}
}
