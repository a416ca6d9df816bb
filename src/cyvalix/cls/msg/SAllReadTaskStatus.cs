using System;
using Net;
using Share;
using System.Collections.Generic;
namespace cyvalix.cls.msg
{
	public class SAllReadTaskStatus : Message
	{
		/// <summary>
		/// Maps an int key to a ReadStatus, and each ReadStatus carries its own map of StageInfo
		/// values.
		/// </summary>
		public Dictionary<int,ReadStatus> statusInfo = new Dictionary<int,global::cyvalix.cls.msg.ReadStatus>();
		public SAllReadTaskStatus()
		{}
		public delegate void Handler(SAllReadTaskStatus msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300016; }
		public override Octets marshal(Octets os)
		{
			os.push(this.statusInfo.Count);
			foreach (var item_gen3105 in this.statusInfo)
			{
				os.push(item_gen3105.Key);
				os.push(item_gen3105.Value);
			}
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			{
				int count_gen3105=os.pop_int();
				for (int i_gen3105=0; i_gen3105<count_gen3105; ++i_gen3105)
				{
					int item_gen3105_key; ReadStatus item_gen3105_value=new global::cyvalix.cls.msg.ReadStatus();
					item_gen3105_key=os.pop_int();
					os.pop(item_gen3105_value);
					// Dictionary.Add throws ArgumentException on a repeated key, which stops
					// unmarshal with the rest of the stream unread.
					this.statusInfo.Add(item_gen3105_key,item_gen3105_value);
				}
			}
			return os;
		}
	}
}
