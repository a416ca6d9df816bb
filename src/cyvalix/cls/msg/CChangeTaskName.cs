/*
 * Request holding class id, task id and a new task name; it writes the same int, int, string
 * layout as CChangeTaskDesc under a different type code.
 */
using System;
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CChangeTaskName : Message
	{
		public int classId;
		public int taskId;
		public string name = System.String.Empty;
		public CChangeTaskName()
		{}
		public delegate void Handler(CChangeTaskName msg);
		public static Handler handler;
		/// <summary>
		/// Calls the static handler with this instance; if none has been assigned, handle returns
		/// without effect.
		/// </summary>
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x30001f; }
		public override Octets marshal(Octets os)
		{
			os.push(this.classId);
			os.push(this.taskId);
			os.push(this.name);
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			this.classId=os.pop_int();
			this.taskId=os.pop_int();
			this.name=os.pop_string();
			return os;
		}
	}
}
