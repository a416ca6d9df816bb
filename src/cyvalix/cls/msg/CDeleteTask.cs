/*
 * Same two-int layout as CCloseTask, class id then task id, but with its own type code and its own
 * static handler.
 */
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CDeleteTask : Message
	{
		public int classId;
		public int taskId;
		public CDeleteTask()
		{}
		public delegate void Handler(CDeleteTask msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300023; }
		public override Octets marshal(Octets os)
		{
			os.push(this.classId);
			os.push(this.taskId);
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			this.classId=os.pop_int();
			this.taskId=os.pop_int();
			return os;
		}
	}
}
