/*
 * Carries a success flag followed by the class id, task id and description of CChangeTaskDesc; the
 * leading bool shifts every field, so each class needs its own unmarshal.
 */
using System;
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class SChangeTaskDesc : Message
	{
		public bool success;
		public int classId;
		public int taskId;
		public string desc = System.String.Empty;
		public SChangeTaskDesc()
		{}
		public delegate void Handler(SChangeTaskDesc msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		/// <summary>
		/// A fixed code separate from CChangeTaskDesc's.
		/// </summary>
		public override int getType() { return 0x300022; }
		public override Octets marshal(Octets os)
		{
			os.push(this.success);
			os.push(this.classId);
			os.push(this.taskId);
			os.push(this.desc);
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			this.success=os.pop_bool();
			this.classId=os.pop_int();
			this.taskId=os.pop_int();
			this.desc=os.pop_string();
			return os;
		}
	}
}
