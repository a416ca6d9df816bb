/*
 * Holds the current user's account and profile as a singleton. Only server message handlers
 * subscribed in Init update these fields, so they keep their defaults until Init runs. Login,
 * account creation and info completion overwrite the profile, and credentials are written to
 * prefs.
 */
using cfg;
using UnityEngine;
using cyvalix.online.msg;

public class LoginMgr : Singleton<LoginMgr> {
	/// <summary>
	/// Type chosen for registration, read by InfoPanel when it submits. loginUserType is the type
	/// the server last reported.
	/// </summary>
	public int regiserUserType;
	
	public string name = string.Empty;

	public string schoolName = string.Empty;

	public long roleId;

	public int grade;

	public int provinceId;

	public int loginUserType;

	public string loginUser = string.Empty;
	
	public string phoneNum = string.Empty;

	public string password = string.Empty;

	public int leaf;

	public bool male;

	public const string PREF_PHONENUMBER = "PHONENUMBER";

	public const string PREF_PASSWORD = "PASSWORD";

	public bool canSendSms = true;

	public void Init(){
		SLogin.handler+=OnSLogin;
		SCompleteInfo.handler+=OnSCompleteInfo;
		SLeafChange.handler+=OnSLeafChange;
		SCreateUser.handler+=OnSCreateUser;
		SShowAlert.handler+=OnSShowAlert;
		SUpdateApplier.handler+=OnSUpdateApplier;
	}

	private void OnSUpdateApplier(SUpdateApplier msg) {
		// Acts only on an approval addressed to this user's roleId. It promotes the user to
		// teacher and invokes onBecomeTeacher if it has subscribers.
		if(msg.approve && msg.applierId==LoginMgr.Ins.roleId){
			loginUserType = UserType.TEACHER;
			AlertBox.Show("您的教师资格审批已经通过了");
			if(TeacherEvent.onBecomeTeacher!=null){
				TeacherEvent.onBecomeTeacher();
			}
		}
	}

	private void OnSShowAlert(SShowAlert msg) {
		AlertBox.Show(msg.content);
	}

	private void OnSCreateUser(SCreateUser msg) {
		// errorCode 0 means success. The new account starts as a visitor with the default leaf
		// count, and the credentials sent by the server are stored in prefs.
		if(msg.errorCode==0){
			loginUserType = UserType.VISTOR;
			loginUser = msg.phoneNumber;
			Utils.SavePrefs(LoginMgr.PREF_PHONENUMBER, msg.phoneNumber);
			Utils.SavePrefs(LoginMgr.PREF_PASSWORD, msg.password);
			leaf = Consts.REGIS_USER_DEFAUL_LEAF;
		}
	}

	private void OnSCompleteInfo(SCompleteInfo msg) {
		if (msg.success) {
			loginUserType = msg.userType;
			name = msg.name;
			schoolName = msg.schoolName;
			grade = msg.grade;
			male = msg.male;
			provinceId = msg.provinceId;
		}
	}

	public bool IsStudent()
	{
		return loginUserType == UserType.STUDENT;
	}

	private void OnSLeafChange(SLeafChange sLeafChange)
	{
		leaf = sLeafChange.leaf;
	}

	private void OnSLogin(SLogin msg) {
		if(msg.errorCode==0)
		{
			loginUserType = msg.userType;
			name = msg.name;
			schoolName = msg.schoolName;
			roleId = msg.roleId;
			leaf = msg.leaf;
			provinceId = msg.provinceId;
			grade = msg.grade;
			male = msg.male;
			// Saves the phoneNum and password fields, not values from the message, so those fields
			// must be set before the login reply arrives.
			SavePhoneNumberAndPasswordToPref(phoneNum, password);
		}
	}

	public void SavePhoneNumberAndPasswordToPref(string phoneNum, string password)
	{
		// Saves only when both values are non-empty.
		if (phoneNum.Length > 0 && password.Length > 0)
		{
			Utils.SavePrefs(LoginMgr.PREF_PHONENUMBER, phoneNum);
			Utils.SavePrefs(LoginMgr.PREF_PASSWORD, password);
		}
	}
}
