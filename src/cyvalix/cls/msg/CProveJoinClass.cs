/*
 * Carries an int class id and a long student id, the same layout as CDenyJoinClass and
 * CKickStudent; each of the three has its own type code and static handler.
 */
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CProveJoinClass : Message
	{
		public int classId;
		public long studentId;
		public CProveJoinClass()
		{}
		public delegate void Handler(CProveJoinClass msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300005; }
		public override Octets marshal(Octets os)
		{
			os.push(this.classId);
			os.push(this.studentId);
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			this.classId=os.pop_int();
			this.studentId=os.pop_long();
			return os;
		}
	}
}
