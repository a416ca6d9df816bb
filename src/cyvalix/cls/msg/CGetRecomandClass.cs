/*
 * Request with no fields: marshal and unmarshal return the stream untouched, so the type code
 * alone carries the meaning.
 */
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CGetRecomandClass : Message
	{
		public CGetRecomandClass()
		{}
		public delegate void Handler(CGetRecomandClass msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x30002a; }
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
