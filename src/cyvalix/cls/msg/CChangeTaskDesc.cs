/*
 * Request to set a task's description: two ints, class id then task id, followed by the
 * description string, written and read back in that fixed order.
 */
using System;
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CChangeTaskDesc : Message
	{
		public int classId;
		public int taskId;
		public string desc = System.String.Empty;
		public CChangeTaskDesc()
		{}
		public delegate void Handler(CChangeTaskDesc msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		/// <summary>
		/// SChangeTaskDesc, which carries the same fields plus a success flag, returns a different
		/// code.
		/// </summary>
		public override int getType() { return 0x300021; }
		public override Octets marshal(Octets os)
		{
			os.push(this.classId);
			os.push(this.taskId);
			os.push(this.desc);
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			this.classId=os.pop_int();
			this.taskId=os.pop_int();
			this.desc=os.pop_string();
			return os;
		}
	}
}
