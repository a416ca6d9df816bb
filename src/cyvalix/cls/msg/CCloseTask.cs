/*
 * Request naming a task by class id and task id, both written as ints; the layout matches
 * CDeleteTask and CGetTaskDetail, which differ only in type code.
 */
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CCloseTask : Message
	{
		public int classId;
		public int taskId;
		public CCloseTask()
		{}
		public delegate void Handler(CCloseTask msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300013; }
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
