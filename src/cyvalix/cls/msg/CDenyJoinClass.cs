/*
 * Request pairing a class id with a student id; the student id is a long, so unmarshal must use
 * pop_long for it to stay aligned with what marshal pushed.
 */
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CDenyJoinClass : Message
	{
		public int classId;
		public long studentId;
		public CDenyJoinClass()
		{}
		public delegate void Handler(CDenyJoinClass msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300007; }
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
