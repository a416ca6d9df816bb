/*
 * Carries a map from an int key to ReadStatus, sent as a count then key and ReadStatus pairs; each
 * ReadStatus nests its own StageInfo map.
 */
using System;
using Net;
using Share;
using System.Collections.Generic;
namespace cyvalix.cls.msg
{
	public class SAllReadTaskStatus : Message
	{
		public Dictionary<int,ReadStatus> statusInfo = new Dictionary<int,ReadStatus>();
		public SAllReadTaskStatus()
		{}
		public delegate void Handler(SAllReadTaskStatus msg);
		public static Handler handler;
		public override void handle() { if (handler != null) handler(this); }
		public override int getType() { return 0x300016; }
		public override Octets marshal(Octets os)
		{
			os.push(this.statusInfo.Count);
			foreach (var item in this.statusInfo)
			{
				os.push(item.Key);
				os.push(item.Value);
			}
			return os;
		}
		public override Octets unmarshal(Octets os)
		{
			{
				int count=os.pop_int();
				for (int i=0; i<count; ++i)
				{
					int key; ReadStatus value=new ReadStatus();
					key=os.pop_int();
					os.pop(value);
					// Dictionary.Add throws on a repeated key, so a payload listing one key twice
					// fails to decode, as does a reused instance already holding that key.
					this.statusInfo.Add(key,value);
				}
			}
			return os;
		}
	}
}
