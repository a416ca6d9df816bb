/*
 * Request carrying a class id, name and grade; marshal pushes them in that order and unmarshal
 * must pop them in the same order to stay aligned with the stream.
 */
using System;
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CChangeClassInfo : Message
	{
		public int classId;
		/// <summary>
		/// Starts as an empty string, not null, when never assigned.
		/// </summary>
		public string name = System.String.Empty;
		public int grade;
		public CChangeClassInfo()
		{}
		public delegate void Handler(CChangeClassInfo msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x30000b; }
		public override Octets marshal(Octets os)
		{
			os.push(this.classId);
			os.push(this.name);
			os.push(this.grade);
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			this.classId=os.pop_int();
			this.name=os.pop_string();
			this.grade=os.pop_int();
			return os;
		}
	}
}
