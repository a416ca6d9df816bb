/*
 * Request with class id, task id and an email string, written in that order; unmarshal reads them
 * back in the same order.
 */
using System;
using Net;
using Share;
namespace cyvalix.cls.msg
{
	public class CExportData : Message
	{
		public int classId;
		public int taskId;
		/// <summary>
		/// Empty string, not null, until assigned.
		/// </summary>
		public string email = System.String.Empty;
		public CExportData()
		{}
		public delegate void Handler(CExportData msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300027; }
		public override Octets marshal(Octets os)
		{
			os.push(this.classId);
			os.push(this.taskId);
			os.push(this.email);
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			this.classId=os.pop_int();
			this.taskId=os.pop_int();
			this.email=os.pop_string();
			return os;
		}
	}
}
