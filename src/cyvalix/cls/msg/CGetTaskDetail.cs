/*
 * Request naming one task by class id then task id; since both are ints, swapping the order on
 * either side would go unnoticed at decode time.
 */
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CGetTaskDetail : Message
	{
		public int classId;
		public int taskId;
		public CGetTaskDetail()
		{}
		public delegate void Handler(CGetTaskDetail msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x30001b; }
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
