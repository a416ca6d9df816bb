using System;
using Share;
using System.Collections.Generic;
namespace cyvalix.cls.msg
{
	public class ReadStatus : Marshal
	{
		public int bookId;
		public int currentStageId;
		public Dictionary<int,StageInfo> status = new Dictionary<int,global::cyvalix.cls.msg.StageInfo>();
		public ReadStatus()
		{}
		public Octets marshal(Octets os)
		{
			os.push(this.bookId);
			os.push(this.currentStageId);
			os.push(this.status.Count);
			// Each entry is written as its int key followed by the nested StageInfo value.
			foreach (var item_gen3101 in this.status)
			{
				os.push(item_gen3101.Key);
				os.push(item_gen3101.Value);
			}
			return os;
		}
		public Octets unmarshal(Octets os)
		{
			this.bookId=os.pop_int();
			this.currentStageId=os.pop_int();
			{
				int count_gen3101=os.pop_int();
				for (int i_gen3101=0; i_gen3101<count_gen3101; ++i_gen3101)
				{
					int item_gen3101_key; StageInfo item_gen3101_value=new global::cyvalix.cls.msg.StageInfo();
					item_gen3101_key=os.pop_int();
					// pop fills a StageInfo that is already constructed. Dictionary.Add throws
					// ArgumentException if the stream repeats a key.
					os.pop(item_gen3101_value);
					this.status.Add(item_gen3101_key,item_gen3101_value);
				}
			}
			return os;
		}
	}
}
