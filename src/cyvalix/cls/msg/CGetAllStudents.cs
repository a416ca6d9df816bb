/*
 * Request holding only a class id, written as one int; its layout matches CGetClassTask and
 * CSearchClass, which differ only in type code and handler.
 */
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CGetAllStudents : Message
	{
		public int classId;
		public CGetAllStudents()
		{}
		public delegate void Handler(CGetAllStudents msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x30000d; }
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
