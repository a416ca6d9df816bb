// Stand-in for the app's server: account, SMS, login and admin requests.
using System;
using System.Linq;
using Net;
using cyvalix.cls.msg;
using cyvalix.online.msg;
using cyvalix.gm.msg;

namespace Server
{
	public partial class GameServer
	{
		string IssueCode(string phone)
		{
			string code = Random.Shared.Next(1000000).ToString("D6");
			Console.WriteLine("SMS " + phone + " " + code);
			return code;
		}

		void OnSendSms(Session s, CSendSms m)
		{
			smsCodes[m.phoneNumber] = IssueCode(m.phoneNumber);
			s.Send(new SSendSms { success = true });
		}

		void OnCreateUser(Session s, CCreateUser m)
		{
			int err = m.phoneNumber.Length == 0 || !m.phoneNumber.All(char.IsDigit) ? 1 : m.password.Length == 0 ? 2 : Find(m.phoneNumber) != null ? 3 : 0;
			SCreateUser r = new SCreateUser { errorCode = err, phoneNumber = m.phoneNumber, password = m.password };
			if (err == 0)
			{
				User u = AddUser(m.phoneNumber, m.password, UserType.VISTOR, "");
				r.roleId = u.roleId;
				Bind(s, u);
			}
			s.Send(r);
		}

		void OnCompleteInfo(Session s, User u, CCompleteInfo m)
		{
			SCompleteInfo r = new SCompleteInfo { success = u != null };
			if (u != null)
			{
				u.userType = m.userType == UserType.STUDENT ? UserType.STUDENT : UserType.TEACHER_IN_REVIEW;
				u.name = m.name; u.male = m.male; u.provinceId = m.provinceId; u.schoolName = m.schoolName; u.grade = m.grade;
				r.userType = u.userType; r.name = u.name; r.male = u.male; r.provinceId = u.provinceId; r.schoolName = u.schoolName; r.grade = u.grade;
			}
			s.Send(r);
		}

		void OnLogin(Session s, CLogin m)
		{
			User u = Find(m.phoneNumber);
			if (u == null || u.password != m.password)
			{
				s.Send(new SLogin { errorCode = u == null ? 4 : 5 });
				return;
			}
			Bind(s, u);
			s.Send(new SLogin { roleId = u.roleId, name = u.name, grade = u.grade, provinceId = u.provinceId, schoolName = u.schoolName, userType = u.userType, leaf = u.leaf, male = u.male });
			if (u.userType != UserType.VISTOR)
			{
				var mine = classes.Where(c => u.userType == UserType.STUDENT ? c.students.Contains(u.roleId) : c.teacher == u.roleId).ToList();
				SAllClass all = new SAllClass();
				foreach (ClassRec c in mine) all.classes.Add(ToClass(c));
				s.Send(all);
				foreach (ClassRec c in mine) s.Send(ClassTasks(c.id));
				s.Send(ReadStatusOf(u));
				SPassStageInfo ps = new SPassStageInfo();
				long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
				foreach (var kv in u.finishMs)
				{
					long left = (long)cfg.Consts.PASS_STAGE_COOL_TIME - (now - kv.Value);
					if (left > 0) ps.passStageInfo[kv.Key] = left;
				}
				s.Send(ps);
			}
			s.Send(new SLoginFinish());
		}

		void OnBackPassword(Session s, CBackPassword m)
		{
			if (Find(m.phoneNumber) == null)
			{
				s.Send(new SBackPassword { success = false, reason = "该手机号未注册" });
				return;
			}
			resetCodes[m.phoneNumber] = IssueCode(m.phoneNumber);
			s.Send(new SBackPassword { success = true });
		}

		void OnCheckBackup(Session s, CCheckBackupPasswordSms m)
		{
			bool ok = resetCodes.TryGetValue(m.phoneNumber, out string code) && code == m.sms;
			if (ok) resetVerified.Add(m.phoneNumber);
			s.Send(new SCheckBackupPasswordSms { correct = ok });
		}

		void OnChangePassword(Session s, CChangePassword m)
		{
			User u = Find(m.phoneNumber);
			bool ok = u != null && m.password.Length > 0 && resetVerified.Remove(m.phoneNumber);
			if (ok)
			{
				u.password = m.password;
				resetCodes.Remove(m.phoneNumber);
			}
			s.Send(new SChangePassword { success = ok, phoneNumber = m.phoneNumber, password = m.password });
		}

		void OnFeedback(Session s, User u, CFeedback m)
		{
			feedbacks.Add(new Feedback { phoneNumber = u?.phone ?? "", content = m.feedback, time = Now() });
			s.Send(new SFeedback { success = true });
		}

		void OnGetAppliers(Session s)
		{
			SGetAppliers r = new SGetAppliers();
			foreach (User a in users.Where(x => x.userType == UserType.TEACHER_IN_REVIEW && !x.denied))
				r.appliers.Add(new ApplierInfo { roleId = a.roleId, phoneNumber = a.phone, name = a.name, provinceId = a.provinceId, schoolName = a.schoolName, male = a.male, uploadimg = a.uploadimg });
			s.Send(r);
		}

		void OnUpdateApplier(Session s, User admin, CUpdateApplier m)
		{
			User a = Get(m.applierId);
			SUpdateApplier r = new SUpdateApplier { applierId = m.applierId, approve = m.approve };
			if (a != null && a.userType == UserType.TEACHER_IN_REVIEW)
			{
				if (m.approve) a.userType = UserType.TEACHER;
				a.denied = !m.approve;
				reviews.Add(new ReviewRecord { phoneNumber = a.phone, name = a.name, reviewerName = admin?.name ?? "", time = Now(), approve = m.approve });
				if (a.session != s) Push(a, new SUpdateApplier { applierId = m.applierId, approve = m.approve });
			}
			s.Send(r);
		}

		void OnAddLeaf(Session s, User admin, CAddLeaf m)
		{
			User t = Find(m.phoneNumber);
			SAddLeaf r = new SAddLeaf { success = t != null, phoneNumber = m.phoneNumber, number = m.number };
			if (t == null)
				r.reason = "用户不存在";
			else
			{
				leafRecords.Add(new AddLeafRecord { phoneNumber = t.phone, number = m.number, reviewerName = admin?.name ?? "", time = Now() });
				AddLeaf(t, m.number, "管理员赠送");
			}
			s.Send(r);
		}

		public void StoreImage(long roleId, byte[] png)
		{
			lock (gate)
			{
				images[roleId] = png;
				User u = Get(roleId);
				if (u != null)
				{
					u.uploadimg = true;
					u.denied = false;
				}
			}
		}

		public byte[] Image(long roleId)
		{
			lock (gate) return images.TryGetValue(roleId, out byte[] b) ? b : null;
		}
	}
}
