/*
 * Per-book reading state: book id, current stage id and a map from int key to StageInfo, encoded
 * as a count followed by key and StageInfo pairs.
 */
using System;
using Share;
using System.Collections.Generic;
namespace cyvalix.cls.msg
{
	public class ReadStatus : Marshal
	{
		public int bookId;
		public int currentStageId;
		public Dictionary<int,StageInfo> status = new Dictionary<int,StageInfo>();
		public ReadStatus()
		{}
		public Octets marshal(Octets os)
		{
			os.push(this.bookId);
			os.push(this.currentStageId);
			os.push(this.status.Count);
			foreach (var item in this.status)
			{
				os.push(item.Key);
				os.push(item.Value);
			}
			return os;
		}
		public Octets unmarshal(Octets os)
		{
			this.bookId=os.pop_int();
			this.currentStageId=os.pop_int();
			{
				int count=os.pop_int();
				for (int i=0; i<count; ++i)
				{
					// A new StageInfo is made for each entry, so entries never share one object.
					int key; StageInfo value=new StageInfo();
					key=os.pop_int();
					os.pop(value);
					// Dictionary.Add throws if the same key appears twice in one payload or is
					// already present.
					this.status.Add(key,value);
				}
			}
			return os;
		}
	}
}
