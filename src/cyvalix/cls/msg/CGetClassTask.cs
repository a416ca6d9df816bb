/*
 * Carries a single class id as one int; handle forwards the decoded message to this type's own
 * static handler, not to those of same-layout messages.
 */
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CGetClassTask : Message
	{
		public int classId;
		public CGetClassTask()
		{}
		public delegate void Handler(CGetClassTask msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300019; }
		public override Octets marshal(Octets os)
		{
			os.push(this.classId);
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			this.classId=os.pop_int();
			return os;
		}
	}
}
