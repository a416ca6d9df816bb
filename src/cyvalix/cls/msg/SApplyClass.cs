/*
 * Message with a success flag and a class id; the bool is written first, so a reader must pop_bool
 * before pop_int.
 */
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class SApplyClass : Message
	{
		public bool success;
		public int classId;
		public SApplyClass()
		{}
		public delegate void Handler(SApplyClass msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300029; }
		public override Octets marshal(Octets os)
		{
			os.push(this.success);
			os.push(this.classId);
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			this.success=os.pop_bool();
			this.classId=os.pop_int();
			return os;
		}
	}
}
