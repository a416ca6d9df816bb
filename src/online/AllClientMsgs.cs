/*
 * Builds one static list holding a new instance of each listed message type from the online, class
 * and gm message namespaces. The list is filled once by the static constructor, which the runtime
 * runs before All or an instance is first used. Each entry starts with no session set, and its
 * handle goes through the static handler of its type, so these entries share handlers with every
 * other instance of that type.
 */
using System.Collections.Generic;

using UnityEngine;
using Share;
namespace online
{
	/// <summary>
	/// Sealed, and its instance constructor does nothing; all its state is the static All field.
	/// </summary>
	public sealed class AllClientMsgs
	{
		/// <summary>
		/// Public and writable, so any code can replace or modify the list after the static
		/// constructor has run.
		/// </summary>
		public static List<Net.Message> All;
		/// <summary>
		/// The runtime runs this at most once, thread-safely, before All is first touched or an
		/// instance is first created.
		/// </summary>
		static AllClientMsgs()
		{
			// List order follows the Add calls below, and a message type appears in All only once
			// a line for it is added here.
			All = new List<Net.Message>();
			// Online message types come first, mostly in C and S name pairs, each built with its
			// parameterless constructor.
			All.Add(new cyvalix.online.msg.CLogin());
			All.Add(new cyvalix.online.msg.SLogin());
			All.Add(new cyvalix.online.msg.CCreateUser());
			All.Add(new cyvalix.online.msg.SCreateUser());
			All.Add(new cyvalix.online.msg.SLoginError());
			All.Add(new cyvalix.online.msg.UserType());
			All.Add(new cyvalix.online.msg.CCompleteInfo());
			All.Add(new cyvalix.online.msg.SCompleteInfo());
			All.Add(new cyvalix.online.msg.CCheckNewUser());
			All.Add(new cyvalix.online.msg.SCheckNewUser());
			All.Add(new cyvalix.online.msg.CSendSms());
			All.Add(new cyvalix.online.msg.SSendSms());
			All.Add(new cyvalix.online.msg.CCheckSms());
			All.Add(new cyvalix.online.msg.SCheckSms());
			All.Add(new cyvalix.online.msg.CBackPassword());
			All.Add(new cyvalix.online.msg.SBackPassword());
			All.Add(new cyvalix.online.msg.SShowAlert());
			All.Add(new cyvalix.online.msg.SLeafChange());
			All.Add(new cyvalix.online.msg.CGetAppliers());
			All.Add(new cyvalix.online.msg.SGetAppliers());
			All.Add(new cyvalix.online.msg.CUpdateApplier());
			All.Add(new cyvalix.online.msg.SUpdateApplier());
			All.Add(new cyvalix.online.msg.CChangePassword());
			All.Add(new cyvalix.online.msg.SChangePassword());
			All.Add(new cyvalix.online.msg.CCheckBackupPasswordSms());
			All.Add(new cyvalix.online.msg.SCheckBackupPasswordSms());
			All.Add(new cyvalix.online.msg.CFeedback());
			All.Add(new cyvalix.online.msg.SFeedback());
			All.Add(new cyvalix.online.msg.CGetAllFeedback());
			All.Add(new cyvalix.online.msg.SGetAllFeedback());
			All.Add(new cyvalix.online.msg.SLoginFinish());
			All.Add(new cyvalix.online.msg.CGetReviewHistory());
			All.Add(new cyvalix.online.msg.SGetReviewHistory());
			All.Add(new cyvalix.online.msg.CGetAddLeafRecord());
			All.Add(new cyvalix.online.msg.SGetAddLeafRecord());
			// Class message types follow, created the same way with their parameterless
			// constructors, so every field starts at its default.
			All.Add(new cyvalix.cls.msg.CCreateClass());
			All.Add(new cyvalix.cls.msg.SCreateClass());
			All.Add(new cyvalix.cls.msg.CSearchClass());
			All.Add(new cyvalix.cls.msg.SSearchClass());
			All.Add(new cyvalix.cls.msg.CApplyClass());
			All.Add(new cyvalix.cls.msg.CProveJoinClass());
			All.Add(new cyvalix.cls.msg.SProveJoinClass());
			All.Add(new cyvalix.cls.msg.CDenyJoinClass());
			All.Add(new cyvalix.cls.msg.SDenyJoinClass());
			All.Add(new cyvalix.cls.msg.CKickStudent());
			All.Add(new cyvalix.cls.msg.SKickStudent());
			All.Add(new cyvalix.cls.msg.CChangeClassInfo());
			All.Add(new cyvalix.cls.msg.SChangeClassInfo());
			All.Add(new cyvalix.cls.msg.CGetAllStudents());
			All.Add(new cyvalix.cls.msg.SGetAllStudents());
			All.Add(new cyvalix.cls.msg.SNewApplier());
			All.Add(new cyvalix.cls.msg.SAllClass());
			All.Add(new cyvalix.cls.msg.CCreateTask());
			All.Add(new cyvalix.cls.msg.SCreateTask());
			All.Add(new cyvalix.cls.msg.CCloseTask());
			All.Add(new cyvalix.cls.msg.SCloseTask());
			All.Add(new cyvalix.cls.msg.StageInfo());
			All.Add(new cyvalix.cls.msg.SAllReadTaskStatus());
			All.Add(new cyvalix.cls.msg.CFinishStage());
			All.Add(new cyvalix.cls.msg.SFinishStage());
			All.Add(new cyvalix.cls.msg.CGetClassTask());
			All.Add(new cyvalix.cls.msg.SGetClassTask());
			All.Add(new cyvalix.cls.msg.CGetTaskDetail());
			All.Add(new cyvalix.cls.msg.SGetTaskDetail());
			All.Add(new cyvalix.cls.msg.CGetScoreDetail());
			All.Add(new cyvalix.cls.msg.SGetScoreDetail());
			All.Add(new cyvalix.cls.msg.CChangeTaskName());
			All.Add(new cyvalix.cls.msg.SChangeTaskName());
			All.Add(new cyvalix.cls.msg.CChangeTaskDesc());
			All.Add(new cyvalix.cls.msg.SChangeTaskDesc());
			All.Add(new cyvalix.cls.msg.CDeleteTask());
			All.Add(new cyvalix.cls.msg.SDeleteTask());
			All.Add(new cyvalix.cls.msg.SJoinClass());
			All.Add(new cyvalix.cls.msg.SNailChange());
			All.Add(new cyvalix.cls.msg.CExportData());
			All.Add(new cyvalix.cls.msg.SExportData());
			All.Add(new cyvalix.cls.msg.SApplyClass());
			All.Add(new cyvalix.cls.msg.CGetRecomandClass());
			All.Add(new cyvalix.cls.msg.SGetRecomandClass());
			All.Add(new cyvalix.cls.msg.CIsTeacherApplyDeny());
			All.Add(new cyvalix.cls.msg.SIsTeacherApplyDeny());
			All.Add(new cyvalix.cls.msg.SPassStageInfo());
			// The gm namespace contributes the last two entries.
			All.Add(new cyvalix.gm.msg.CAddLeaf());
			All.Add(new cyvalix.gm.msg.SAddLeaf());
		}
		/// <summary>
		/// Creating an instance still triggers the static constructor first, so All is populated
		/// even if code only calls new AllClientMsgs().
		/// </summary>
		public AllClientMsgs()
		{
		}
	}
}
