/*
 * Has no payload; both marshal and unmarshal hand back the same Octets unchanged, and handle just
 * forwards this instance to the static handler.
 */
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CIsTeacherApplyDeny : Message
	{
		public CIsTeacherApplyDeny()
		{}
		public delegate void Handler(CIsTeacherApplyDeny msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x30002c; }
		public override Octets marshal(Octets os)
		{
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			return os;
		}
	}
}
