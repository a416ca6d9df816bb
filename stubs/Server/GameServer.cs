// Stand-in for the app's server: the TCP game protocol (one Net.Session per connection) and its shared state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Net;
using cyvalix.cls.msg;
using cyvalix.online.msg;
using cyvalix.gm.msg;

namespace Server
{
	public partial class GameServer : Manager
	{
		readonly object gate = new object();
		readonly List<User> users = new List<User>();
		readonly List<ClassRec> classes = new List<ClassRec>();
		readonly List<TaskRec> tasks = new List<TaskRec>();
		readonly Dictionary<Session, User> bound = new Dictionary<Session, User>();
		readonly List<Session> sessions = new List<Session>();
		readonly Dictionary<string, string> smsCodes = new Dictionary<string, string>(), resetCodes = new Dictionary<string, string>();
		readonly HashSet<string> resetVerified = new HashSet<string>();
		readonly List<Feedback> feedbacks = new List<Feedback>();
		readonly List<ReviewRecord> reviews = new List<ReviewRecord>();
		readonly List<AddLeafRecord> leafRecords = new List<AddLeafRecord>();
		readonly Dictionary<long, byte[]> images = new Dictionary<long, byte[]>();
		long nextRoleId = 10001;
		int nextClassId = 1, nextTaskId = 1;
		TcpListener listener;

		public void Start(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(() =>
			{
				while (true)
				{
					TcpClient c = listener.AcceptTcpClient();
					c.NoDelay = true;
					new Thread(() => Serve(c)) { IsBackground = true }.Start();
				}
			}) { IsBackground = true }.Start();
		}

		void Serve(TcpClient c)
		{
			Session s = new Session(c.GetStream(), this);
			lock (gate) sessions.Add(s);
			try
			{
				while (s.ReadOne()) { }
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("session: " + e.Message);
			}
			lock (gate)
			{
				sessions.Remove(s);
				if (bound.TryGetValue(s, out User u) && u.session == s) u.session = null;
				bound.Remove(s);
			}
			s.Close();
			c.Close();
		}

		public void dispatchMessage(Session s, Message msg)
		{
			lock (gate)
			{
				bound.TryGetValue(s, out User u);
				switch (msg)
				{
					case CCheckNewUser m: s.Send(new SCheckNewUser { newUser = Find(m.phoneNumber) == null }); break;
					case CSendSms m: OnSendSms(s, m); break;
					case CCheckSms m: s.Send(new SCheckSms { correct = smsCodes.TryGetValue(m.phoneNumber, out string c1) && c1 == m.sms }); break;
					case CCreateUser m: OnCreateUser(s, m); break;
					case CCompleteInfo m: OnCompleteInfo(s, u, m); break;
					case CLogin m: OnLogin(s, m); break;
					case CBackPassword m: OnBackPassword(s, m); break;
					case CCheckBackupPasswordSms m: OnCheckBackup(s, m); break;
					case CChangePassword m: OnChangePassword(s, m); break;
					case CFeedback m: OnFeedback(s, u, m); break;
					case CGetAppliers m: OnGetAppliers(s); break;
					case CUpdateApplier m: OnUpdateApplier(s, u, m); break;
					case CGetAllFeedback m: s.Send(new SGetAllFeedback { feedbackList = new List<Feedback>(feedbacks) }); break;
					case CGetReviewHistory m: s.Send(new SGetReviewHistory { reviewList = new List<ReviewRecord>(reviews) }); break;
					case CGetAddLeafRecord m: s.Send(new SGetAddLeafRecord { addLeafList = new List<AddLeafRecord>(leafRecords) }); break;
					case CAddLeaf m: OnAddLeaf(s, u, m); break;
					case CIsTeacherApplyDeny m: s.Send(new SIsTeacherApplyDeny { deny = u != null && u.denied }); break;
					case CCreateClass m: OnCreateClass(s, u, m); break;
					case CSearchClass m: OnSearchClass(s, u, m); break;
					case CApplyClass m: OnApplyClass(s, u, m); break;
					case CGetAllStudents m: OnGetAllStudents(s, m); break;
					case CProveJoinClass m: OnProveJoin(s, m); break;
					case CDenyJoinClass m: OnDenyJoin(s, m); break;
					case CKickStudent m: OnKick(s, m); break;
					case CChangeClassInfo m: OnChangeClassInfo(s, m); break;
					case CGetClassTask m: s.Send(ClassTasks(m.classId)); break;
					case CCreateTask m: OnCreateTask(s, m); break;
					case CCloseTask m: OnCloseTask(s, m); break;
					case CDeleteTask m: OnDeleteTask(s, m); break;
					case CChangeTaskName m: OnChangeTaskName(s, m); break;
					case CChangeTaskDesc m: OnChangeTaskDesc(s, m); break;
					case CGetTaskDetail m: OnGetTaskDetail(s, m); break;
					case CExportData m: OnExportData(s, m); break;
					case CGetRecomandClass m: OnGetRecomandClass(s, u); break;
					case CGetScoreDetail m: s.Send(new SGetScoreDetail { scoreDetail = u == null ? new List<ScoreDetail>() : new List<ScoreDetail>(u.scores) }); break;
					case CFinishStage m: OnFinishStage(s, u, m); break;
					default: Console.Error.WriteLine("unhandled " + msg.GetType().Name); break;
				}
			}
		}

		public void AlertAll(string text)
		{
			lock (gate)
				foreach (Session s in sessions) SafeSend(s, new SShowAlert { content = text });
		}

		public static int Now() { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

		User Find(string phone) { return users.FirstOrDefault(x => x.phone == phone); }
		User Get(long roleId) { return users.FirstOrDefault(x => x.roleId == roleId); }
		ClassRec GetClass(int id) { return classes.FirstOrDefault(x => x.id == id); }
		TaskRec GetTask(int classId, int taskId) { return tasks.FirstOrDefault(x => x.classId == classId && x.id == taskId); }
		TaskRec OpenTask(int classId) { return tasks.FirstOrDefault(x => x.classId == classId && !x.close); }

		void Push(User u, Message m)
		{
			if (u != null && u.session != null) SafeSend(u.session, m);
		}

		static void SafeSend(Session s, Message m)
		{
			try { s.Send(m); }
			catch (Exception e) { Console.Error.WriteLine("push: " + e.Message); }
		}

		void Bind(Session s, User u)
		{
			foreach (var kv in bound.Where(kv => kv.Value == u && kv.Key != s).ToList()) bound.Remove(kv.Key);
			bound[s] = u;
			u.session = s;
		}

		public User AddUser(string phone, string password, int userType, string name)
		{
			User u = new User { roleId = nextRoleId++, phone = phone, password = password, userType = userType, name = name, leaf = cfg.Consts.REGIS_USER_DEFAUL_LEAF };
			u.scores.Add(new ScoreDetail { from = "注册赠送", time = Now(), number = u.leaf });
			users.Add(u);
			return u;
		}

		void AddLeaf(User u, int number, string from)
		{
			u.leaf += number;
			u.scores.Add(new ScoreDetail { from = from, time = Now(), number = number });
			Push(u, new SLeafChange { leaf = u.leaf });
		}

		// stages left, as the client counts them (TaskDetailPanel): an unstarted book counts all its stages
		int Remain(Dictionary<int, ReadStatus> reads, int bookId)
		{
			if (reads != null && reads.TryGetValue(bookId, out ReadStatus rs)) return Singleton<StageMgr>.Ins.GetRemainSnail(rs);
			return cfg.BookCfg.Get(bookId) == null ? 0 : Singleton<BookMgr>.Ins.GetBookSnail(bookId);
		}

		int Snail(ClassRec c, TaskRec t)
		{
			return c.students.Sum(id => t.bookIds.Sum(b => Remain(Get(id)?.reads, b)));
		}

		// a task's books become the student's reading tasks: a ReadStatus at the first stage, which StudentTask lists
		void Assign(User st, TaskRec t)
		{
			foreach (int b in t.bookIds)
				if (!st.reads.ContainsKey(b)) st.reads[b] = new ReadStatus { bookId = b, currentStageId = cfg.BookCfg.Get(b).stageIds[0] };
			Push(st, ReadStatusOf(st));
		}

		SAllReadTaskStatus ReadStatusOf(User u)
		{
			SAllReadTaskStatus all = new SAllReadTaskStatus();
			foreach (var kv in u.reads) all.statusInfo[kv.Key] = kv.Value;
			return all;
		}

		Class ToClass(ClassRec c)
		{
			TaskRec t = OpenTask(c.id);
			Class r = new Class { classId = c.id, schoolName = Get(c.teacher)?.schoolName ?? "", name = c.name, grade = c.grade, isPublic = true, snail = t == null ? 0 : Snail(c, t) };
			r.appliers.UnionWith(c.appliers);
			r.students.UnionWith(c.students);
			if (t != null) r.readTasks.UnionWith(t.bookIds);
			return r;
		}

		Task ToTask(TaskRec t)
		{
			return new Task { taskId = t.id, name = t.name, desc = t.desc, close = t.close, snailCount = Snail(GetClass(t.classId), t), bookIds = new HashSet<int>(t.bookIds) };
		}

		SGetClassTask ClassTasks(int classId)
		{
			return new SGetClassTask { classId = classId, taskInfo = tasks.Where(t => t.classId == classId).Select(ToTask).ToList() };
		}
	}
}
