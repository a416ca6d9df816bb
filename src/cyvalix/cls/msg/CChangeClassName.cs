using System;
using Net;
using Share;
namespace cyvalix.cls.msg
{
	/// <summary>
	/// Wire layout: int classId, then string name. It writes the same first two fields as
	/// CChangeClassInfo but sends no grade, under a type code of its own.
	/// </summary>
	public class CChangeClassName : Message
	{
		public int classId;
		public string name = System.String.Empty;
		public CChangeClassName()
		{}
		public delegate void Handler(CChangeClassName msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x30002f; }
		public override Octets marshal(Octets os)
		{
			os.push(this.classId);
			os.push(this.name);
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			this.classId=os.pop_int();
			this.name=os.pop_string();
			return os;
		}
	}
}
