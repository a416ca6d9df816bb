/*
 * Request holding one class id, written as a single int by marshal and read back by unmarshal.
 */
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CApplyClass : Message
	{
		public int classId;
		public CApplyClass()
		{}
		public delegate void Handler(CApplyClass msg);
		/// <summary>
		/// Static, so it is shared by every instance of this type; handle does nothing while it is
		/// null.
		/// </summary>
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300004; }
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
