/*
 * Field-less request whose marshal and unmarshal neither read nor write; sending it conveys only
 * its type code.
 */
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CGetScoreDetail : Message
	{
		public CGetScoreDetail()
		{}
		public delegate void Handler(CGetScoreDetail msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x30001d; }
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
