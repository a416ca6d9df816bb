/*
 * Request to create a class from a name and grade; unlike most requests here it carries no class
 * id, and marshal writes the string before the int.
 */
using System;
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CCreateClass : Message
	{
		public string name = System.String.Empty;
		public int grade;
		public CCreateClass()
		{}
		public delegate void Handler(CCreateClass msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300000; }
		public override Octets marshal(Octets os)
		{
			os.push(this.name);
			os.push(this.grade);
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			this.name=os.pop_string();
			this.grade=os.pop_int();
			return os;
		}
	}
}
