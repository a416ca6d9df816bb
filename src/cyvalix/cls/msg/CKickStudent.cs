/*
 * Request with an int class id followed by a long student id; the pop calls mirror the push calls
 * in order and width, so changing one side means changing the other.
 */
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CKickStudent : Message
	{
		public int classId;
		public long studentId;
		public CKickStudent()
		{}
		public delegate void Handler(CKickStudent msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300009; }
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
