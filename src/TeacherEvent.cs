/*
 * Static delegate fields serve as a shared event hub: views add their handlers while shown and
 * remove them when hidden, and other code invokes the field. A field with no subscribers is null.
 */
using UnityEngine;
using cyvalix.cls.msg;

public class TeacherEvent
{
	public delegate void OnGetPhotoDataEvent(string data);
	public static OnGetPhotoDataEvent onGetPhotoDataEvent;


	public delegate void OnNewApplier();
	public static OnNewApplier onNewApplier;

	public delegate void OnJoinClass();
	public static OnJoinClass onJoinClass;

	/// <summary>
	/// Carries the id of a newly created class; TeacherCreateClassPanel shows it.
	/// </summary>
	public delegate void OnCreateClass(int classId);
	public static OnCreateClass onCreateClass;

	public delegate void OnBecomeTeacher();
	public static OnBecomeTeacher onBecomeTeacher;

	public delegate void OnRefreshMainPanel();
	public static OnRefreshMainPanel onRefreshMainPanel;

	public delegate void OnGetRecommandClass(SGetRecomandClass msg);
	public static OnGetRecommandClass onGetRecommandClass;
}
