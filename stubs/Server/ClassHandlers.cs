// Stand-in for the app's server: class, task and stage requests.
using System;
using System.Collections.Generic;
using System.Linq;
using Net;
using cyvalix.cls.msg;
using cyvalix.online.msg;

namespace Server
{
	public partial class GameServer
	{
		// a deleted task stays readable: a student's cached list may still open its detail, which needs its books
		readonly List<TaskRec> deletedTasks = new List<TaskRec>();

		void OnCreateClass(Session s, User u, CCreateClass m)
		{
			SCreateClass r = new SCreateClass { success = u != null && (u.userType == UserType.TEACHER || u.userType == UserType.ADMIN), grade = m.grade, name = m.name };
			if (r.success)
			{
				ClassRec c = new ClassRec { id = nextClassId++, name = m.name, grade = m.grade, teacher = u.roleId };
				classes.Add(c);
				r.classId = c.id;
			}
			s.Send(r);
		}

		void OnSearchClass(Session s, User u, CSearchClass m)
		{
			ClassRec c = GetClass(m.classId);
			SSearchClass r = new SSearchClass { find = c != null, classId = m.classId };
			if (c != null)
			{
				r.applied = u != null && (c.appliers.Contains(u.roleId) || c.students.Contains(u.roleId));
				User t = Get(c.teacher);
				r.schoolName = t.schoolName; r.className = c.name; r.teacherName = t.name; r.num = c.students.Count;
			}
			s.Send(r);
		}

		void OnApplyClass(Session s, User u, CApplyClass m)
		{
			ClassRec c = GetClass(m.classId);
			bool ok = u != null && c != null && !c.students.Contains(u.roleId);
			if (ok && !c.appliers.Contains(u.roleId))
			{
				c.appliers.Add(u.roleId);
				Push(Get(c.teacher), new SNewApplier { classId = c.id, roleId = u.roleId });
			}
			s.Send(new SApplyClass { success = ok, classId = m.classId });
		}

		void OnGetAllStudents(Session s, CGetAllStudents m)
		{
			SGetAllStudents r = new SGetAllStudents { classId = m.classId };
			ClassRec c = GetClass(m.classId);
			if (c != null)
				foreach (long id in c.students.Concat(c.appliers))
				{
					User x = Get(id);
					r.students.Add(new Student { roleId = id, name = x.name, male = x.male, provinceId = x.provinceId, schoolName = x.schoolName, grade = x.grade, join = c.students.Contains(id) });
				}
			s.Send(r);
		}

		void OnProveJoin(Session s, CProveJoinClass m)
		{
			ClassRec c = GetClass(m.classId);
			bool ok = c != null && c.appliers.Remove(m.studentId);
			if (ok) c.students.Add(m.studentId);
			s.Send(new SProveJoinClass { success = ok, classId = m.classId, studentId = m.studentId });
			if (ok)
			{
				User st = Get(m.studentId);
				Push(st, new SJoinClass { clz = ToClass(c) });
				Push(st, ClassTasks(c.id));
				TaskRec open = OpenTask(c.id);
				if (open != null) Assign(st, open);
			}
		}

		void OnDenyJoin(Session s, CDenyJoinClass m)
		{
			ClassRec c = GetClass(m.classId);
			s.Send(new SDenyJoinClass { success = c != null && c.appliers.Remove(m.studentId), classId = m.classId, studentId = m.studentId });
		}

		void OnKick(Session s, CKickStudent m)
		{
			ClassRec c = GetClass(m.classId);
			SKickStudent r = new SKickStudent { success = c != null && c.students.Remove(m.studentId), classId = m.classId, studentId = m.studentId };
			s.Send(r);
			User st = Get(m.studentId);
			if (r.success && st != null && st.session != s) Push(st, new SKickStudent { success = true, classId = m.classId, studentId = m.studentId });
		}

		void OnChangeClassInfo(Session s, CChangeClassInfo m)
		{
			ClassRec c = GetClass(m.classId);
			if (c != null)
			{
				c.name = m.name;
				c.grade = m.grade;
			}
			s.Send(new SChangeClassInfo { success = c != null, classId = m.classId, name = c?.name ?? m.name, grade = c?.grade ?? m.grade });
		}

		void OnCreateTask(Session s, CCreateTask m)
		{
			ClassRec c = GetClass(m.classId);
			SCreateTask r = new SCreateTask { success = c != null && OpenTask(m.classId) == null && m.bookIds.Count > 0, classId = m.classId, name = m.name, desc = m.desc, bookIds = new HashSet<int>(m.bookIds) };
			if (r.success)
			{
				TaskRec t = new TaskRec { id = nextTaskId++, classId = c.id, name = m.name, desc = m.desc, bookIds = m.bookIds.ToList() };
				tasks.Add(t);
				r.taskId = t.id;
				r.snail = Snail(c, t);
				foreach (long id in c.students) Assign(Get(id), t);
			}
			s.Send(r);
		}

		void OnCloseTask(Session s, CCloseTask m)
		{
			TaskRec t = GetTask(m.classId, m.taskId);
			if (t != null) t.close = true;
			s.Send(new SCloseTask { success = t != null, classId = m.classId, taskId = m.taskId });
		}

		void OnDeleteTask(Session s, CDeleteTask m)
		{
			TaskRec t = GetTask(m.classId, m.taskId);
			if (t != null) { tasks.Remove(t); deletedTasks.Add(t); }
			s.Send(new SDeleteTask { success = t != null, classId = m.classId, taskId = m.taskId });
		}

		void OnChangeTaskName(Session s, CChangeTaskName m)
		{
			TaskRec t = GetTask(m.classId, m.taskId);
			if (t != null) t.name = m.name;
			s.Send(new SChangeTaskName { success = t != null, classId = m.classId, taskId = m.taskId, name = m.name });
		}

		void OnChangeTaskDesc(Session s, CChangeTaskDesc m)
		{
			TaskRec t = GetTask(m.classId, m.taskId);
			if (t != null) t.desc = m.desc;
			s.Send(new SChangeTaskDesc { success = t != null, classId = m.classId, taskId = m.taskId, desc = m.desc });
		}

		void OnGetTaskDetail(Session s, CGetTaskDetail m)
		{
			s.Send(TaskDetail(m.classId, m.taskId));
		}

		// the mail it would send: the task's name, then each student's stages left per book, from the task detail
		void OnExportData(Session s, CExportData m)
		{
			Console.WriteLine("EXPORT " + m.email + " " + m.classId + " " + m.taskId);
			TaskRec t = GetTask(m.classId, m.taskId);
			if (t != null)
			{
				Console.WriteLine("MAIL " + m.email + " " + t.name);
				foreach (StudentTaskDetail d in TaskDetail(m.classId, m.taskId).roleId2TaskDetail.Values)
					Console.WriteLine("MAIL " + d.name + string.Concat(t.bookIds.Select(b => " " + cfg.BookCfg.Get(b).name + ":" + Remain(d.bookId2ReadStatus, b))));
			}
			s.Send(new SExportData { success = t != null });
		}

		SGetTaskDetail TaskDetail(int classId, int taskId)
		{
			ClassRec c = GetClass(classId);
			TaskRec t = GetTask(classId, taskId) ?? deletedTasks.FirstOrDefault(x => x.classId == classId && x.id == taskId);
			SGetTaskDetail r = new SGetTaskDetail { classId = classId, taskId = taskId, isClose = t == null || t.close };
			if (c != null && t != null)
			{
				r.bookIds.AddRange(t.bookIds);
				foreach (long id in c.students)
				{
					User x = Get(id);
					StudentTaskDetail d = new StudentTaskDetail { name = x.name };
					foreach (int b in t.bookIds)
						if (x.reads.TryGetValue(b, out ReadStatus rs)) d.bookId2ReadStatus[b] = rs;
					r.roleId2TaskDetail[id] = d;
				}
			}
			return r;
		}

		void OnGetRecomandClass(Session s, User u)
		{
			SGetRecomandClass r = new SGetRecomandClass();
			foreach (ClassRec c in classes.Where(c => u == null || !c.students.Contains(u.roleId)).OrderByDescending(c => c.id).Take(10))
				r.classSet.Add(ToClass(c));
			s.Send(r);
		}

		// the ReadStatus moves as StageMgr.OnSFinishStage moves the client's copy
		void OnFinishStage(Session s, User u, CFinishStage m)
		{
			int bookId = Singleton<BookMgr>.Ins.GetBookIdByStageId(m.stageId);
			SFinishStage r = new SFinishStage { success = u != null && bookId >= 0, stageId = m.stageId, pass = m.score >= cfg.Consts.SCORE_TO_PASS_STAGE, score = m.score, time = m.time };
			ReadStatus rs = null;
			if (r.success) u.reads.TryGetValue(bookId, out rs);
			bool replay = rs != null && rs.status.ContainsKey(m.stageId);
			if (replay && u.leaf < cfg.Consts.REPEAT_STAGE_LEAF) r.success = false;
			if (r.success)
			{
				StageInfo si = new StageInfo { pass = r.pass, score = m.score, time = m.time };
				int next = r.pass ? Singleton<BookMgr>.Ins.GetNextStageId(m.stageId) : m.stageId;
				if (rs == null)
				{
					rs = new ReadStatus { bookId = bookId, currentStageId = next };
					rs.status.Add(m.stageId, si);
					u.reads[bookId] = rs;
				}
				else if (replay)
				{
					rs.status[m.stageId] = si;
					if (rs.currentStageId == 0) rs.currentStageId = next;
					else if (rs.currentStageId > 0 && rs.currentStageId == m.stageId && r.pass) rs.currentStageId = next;
				}
				else
				{
					rs.status.Add(m.stageId, si);
					rs.currentStageId = next;
				}
				u.finishMs[m.stageId] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			}
			s.Send(r);
			if (r.success && replay) AddLeaf(u, -cfg.Consts.REPEAT_STAGE_LEAF, "重新闯关 " + cfg.BookCfg.Get(bookId).name);
		}
	}
}
