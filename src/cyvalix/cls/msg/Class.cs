/*
 * Data record for a class that is not a Message, so it has no type code or handler and travels
 * nested in messages such as SAllClass. Marshal writes six scalar fields, then three sets, each as
 * a count followed by its elements; unmarshal reads them back in exactly this order.
 */
using System;
using Share;
using System.Collections.Generic;
namespace cyvalix.cls.msg
{
	public class Class : Marshal
	{
		public int classId;
		public string schoolName = System.String.Empty;
		public string name = System.String.Empty;
		public int grade;
		public int snail;
		public bool isPublic;
		/// <summary>
		/// appliers and students hold longs, pushed and popped with pop_long, while readTasks holds
		/// ints.
		/// </summary>
		public HashSet<long> appliers = new HashSet<long>();
		public HashSet<long> students = new HashSet<long>();
		public HashSet<int> readTasks = new HashSet<int>();
		public Class()
		{}
		public Octets marshal(Octets os)
		{
			os.push(this.classId);
			os.push(this.schoolName);
			os.push(this.name);
			os.push(this.grade);
			os.push(this.snail);
			os.push(this.isPublic);
			os.push(this.appliers.Count);
			foreach (var item in this.appliers)
			{
				os.push(item);
			}
			os.push(this.students.Count);
			foreach (var item in this.students)
			{
				os.push(item);
			}
			os.push(this.readTasks.Count);
			foreach (var item in this.readTasks)
			{
				os.push(item);
			}
			return os;
		}
		public Octets unmarshal(Octets os)
		{
			this.classId=os.pop_int();
			this.schoolName=os.pop_string();
			this.name=os.pop_string();
			this.grade=os.pop_int();
			this.snail=os.pop_int();
			this.isPublic=os.pop_bool();
			{
				// Each set's count is read just before its elements; with a count of zero the next
				// value read is the following set's count.
				int count=os.pop_int();
				for (int i=0; i<count; ++i)
				{
					long item;
					item=os.pop_long();
					// Adds without clearing, so decoding into a reused instance merges with
					// entries it already holds.
					this.appliers.Add(item);
				}
			}
			{
				int count=os.pop_int();
				for (int i=0; i<count; ++i)
				{
					long item;
					item=os.pop_long();
					this.students.Add(item);
				}
			}
			{
				int count=os.pop_int();
				for (int i=0; i<count; ++i)
				{
					int item;
					item=os.pop_int();
					this.readTasks.Add(item);
				}
			}
			return os;
		}
	}
}
