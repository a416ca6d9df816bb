/*
 * Request with a single int class id; marshal writes it, and unmarshal overwrites the field with
 * the next int and returns the Octets it was given.
 */
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CSearchClass : Message
	{
		public int classId;
		public CSearchClass()
		{}
		public delegate void Handler(CSearchClass msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300002; }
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
