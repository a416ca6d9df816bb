// Stand-in for the app's server: its in-memory records (users, classes, tasks).
using System.Collections.Generic;
using cyvalix.cls.msg;

namespace Server
{
	public class User
	{
		public long roleId;
		public string phone, password, name = "", schoolName = "";
		public bool male, denied, uploadimg;
		public int provinceId, grade, userType, leaf;
		public List<ScoreDetail> scores = new List<ScoreDetail>();
		public Dictionary<int, ReadStatus> reads = new Dictionary<int, ReadStatus>();
		public Dictionary<int, long> finishMs = new Dictionary<int, long>();
		public Net.Session session;
	}

	public class ClassRec
	{
		public int id, grade;
		public string name;
		public long teacher;
		public List<long> appliers = new List<long>(), students = new List<long>();
	}

	public class TaskRec
	{
		public int id, classId;
		public string name, desc;
		public List<int> bookIds;
		public bool close;
	}
}
