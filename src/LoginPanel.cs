/*
 * Runs a phone-number login screen made of several sub-panels, with only one shown at a time
 * through ActivePanel. Button handlers read the input fields and send request messages through
 * Client2Gs. The server's replies come back through static handler events, which are added in
 * onShow and removed in onHide. The backupPassword flag picks between two flows that share the
 * code-entry and set-password panels: registering a new account, which uses phoneNum, and
 * recovering a password, which uses phoneNumToBackup. Awake fills every widget field, so it must
 * run before onInit or any handler.
 */
using UnityEngine;
using cyvalix.online.msg;
using System;

public class LoginPanel : View {

	private string phoneNum = string.Empty;
	private LoginMgr loginMgr = Singleton<LoginMgr>.Ins;
	/// <summary>
	/// True while the forgot-password flow is active. btn_forgetPassword sets it, and finishing
	/// phone input, going back to login or a successful password change clear it. It decides which
	/// message the resend, code-check and set-password buttons send.
	/// </summary>
	bool backupPassword;
	private GameObject btn_login;
	private GameObject inp_password;
	private GameObject btn_toLogin;
	private GameObject m_main;
	private GameObject btn_forgetPassword;
	private GameObject m_forgetPassword;
	private GameObject btn_forgetToLogin;

	private GameObject m_teacherOrStudent;
	private GameObject m_studentToggle;
	private GameObject m_teacherToggle;

	private GameObject inp_forgetPhoneNum;
	private GameObject btn_backPassword;
	private GameObject btn_notice;

	private GameObject m_inputPhoneNum;
	private GameObject btn_inputPhoneNumToMain;
	private GameObject inp_phoneNum;
	private GameObject btn_finishInputPhoneNum;

	private GameObject m_oldUserLogin;
	private GameObject btn_oldUserLoginToInputPhoneNum;
	private GameObject txt_userPhoneNum;

	private GameObject m_newUserFillCode;
	private GameObject btn_fillCodeToInputPhoneNum;
	private GameObject btn_fillCodeFinish;
	private GameObject inp_code;
	private GameObject btn_resendCode;
	private GameObject txt_codeTime;

	private GameObject m_setPassword;
	private GameObject btn_setPasswordToInputPhoneNum;
	private GameObject inp_setPassword;
	private GameObject btn_finishSetPassword;
	private GameObject btn_chooseIdentityFinish;

	private GameObject txt_sendSmsPhone;
	/// <summary>
	/// Number typed on the forget-password panel. It is kept apart from phoneNum so the recovery
	/// messages and the "sent to" label use it, not the login number.
	/// </summary>
	string phoneNumToBackup = string.Empty;

	/// <summary>
	/// Only attaches click handlers; the navigation buttons just switch panels and send nothing.
	/// </summary>
	protected override void onInit(){
		ClickListener.Get(btn_toLogin).onClick = delegate(GameObject go) {
			ActivePanel(m_inputPhoneNum);
		};
		ClickListener.Get(btn_forgetPassword).onClick = delegate(GameObject go) {
			backupPassword = true;
			ActivePanel(m_forgetPassword);
		};

		ClickListener.Get(btn_login).onClick = OnClickLogin;

		ClickListener.Get(btn_oldUserLoginToInputPhoneNum).onClick = delegate(GameObject go) {
			ActivePanel(m_inputPhoneNum);
		};

		ClickListener.Get(btn_inputPhoneNumToMain).onClick = delegate(GameObject go) {
			ActivePanel(m_main);
		};

		ClickListener.Get(btn_finishInputPhoneNum).onClick = delegate(GameObject go) {
			phoneNum = View.GetInputText(inp_phoneNum);
			// If the number fails the check, nothing is sent and the panel stays as it is.
			if(Utils.CheckPhoneNum(phoneNum)) {
				backupPassword = false;
                if (Application.internetReachability == NetworkReachability.NotReachable) {
                    AlertBox.Show("当前无网络");
                    return;
                }
				// When not connected, OnConnectedGs will send the check once the connection is
				// made. Removing it before adding it keeps a single subscription even if the
				// button is pressed again during connecting.
				if(!Client2Gs.Ins.Connected()) {
					AlertBox.Show("正在连接服务器");
					OnlineEvent.onConnectedGs -= OnConnectedGs;
					OnlineEvent.onConnectedGs += OnConnectedGs;
					Client2Gs.Ins.Connect();
				} else {
					SendCheckUser();
				}
			}
		};

		ClickListener.Get(btn_resendCode).onClick = delegate(GameObject go) {
			if(!backupPassword) {
				SendCSendSms();
			} else {
				SendBackPassword();
			}
		};

		// Both replies lead to the set-password panel when the code is correct. The recovery
		// branch sends phoneNumToBackup, not phoneNum.
		ClickListener.Get(btn_fillCodeFinish).onClick = delegate(GameObject go) {
			if(!backupPassword) {
				CCheckSms msg = new CCheckSms();
				msg.sms = View.GetInputText(inp_code);
				msg.phoneNumber = phoneNum;
				Client2Gs.Ins.Send(msg, typeof(SCheckSms));
			} else {
				CCheckBackupPasswordSms msg = new CCheckBackupPasswordSms();
				msg.phoneNumber = phoneNumToBackup;
				msg.sms = View.GetInputText(inp_code);
				Client2Gs.Ins.Send(msg, typeof(SCheckBackupPasswordSms));
			}
		};


		ClickListener.Get(btn_fillCodeToInputPhoneNum).onClick = delegate(GameObject go) {
			ActivePanel(m_inputPhoneNum);
		};

		// Invalid passwords send nothing. A valid one creates the account in the registration flow
		// or changes the password in the recovery flow.
		ClickListener.Get(btn_finishSetPassword).onClick = delegate(GameObject go) {
			string password = View.GetInputText(inp_setPassword);
			if(Utils.CheckPassword(password)) {
				if(!backupPassword) {
					CCreateUser msg = new CCreateUser();
					msg.phoneNumber = phoneNum;
					msg.password = password;
					Client2Gs.Ins.Send(msg, typeof(SCreateUser));
				} else {
					CChangePassword msg = new CChangePassword();
					msg.phoneNumber = phoneNumToBackup;
					msg.password = password;
					Client2Gs.Ins.Send(msg, typeof(SChangePassword));
				}

			}


		};

		// If neither toggle is on, regiserUserType keeps its earlier value and InfoPanel is still
		// shown.
		ClickListener.Get(btn_chooseIdentityFinish).onClick = delegate(GameObject go) {
			if (m_studentToggle.GetComponent<UnityEngine.UI.Toggle>().isOn)
				Singleton<LoginMgr>.Ins.regiserUserType = UserType.STUDENT;
			else if (m_teacherToggle.GetComponent<UnityEngine.UI.Toggle>().isOn)
				Singleton<LoginMgr>.Ins.regiserUserType = UserType.TEACHER;
            ViewMgr.Ins.ShowView<InfoPanel>();
		};

		ClickListener.Get(btn_setPasswordToInputPhoneNum).onClick = delegate(GameObject go) {
			ActivePanel(m_inputPhoneNum);
		};

		ClickListener.Get(btn_forgetToLogin).onClick = delegate(GameObject go) {
			backupPassword = false;
			ActivePanel(m_main);
		};

		ClickListener.Get(btn_backPassword).onClick = delegate(GameObject go) {
			phoneNumToBackup = View.GetInputText(inp_forgetPhoneNum);
			if(Utils.CheckPhoneNum(phoneNumToBackup)) {
				CBackPassword msg = new CBackPassword();
				msg.phoneNumber = phoneNumToBackup;
				Client2Gs.Ins.Send(msg, typeof(SBackPassword));
			}
		};

        ClickListener.Get(btn_notice).onClick = delegate(GameObject go) {
            ViewMgr.Ins.ShowTopView<HelpPanel>();
			};
	}

	/// <summary>
	/// Unsubscribes itself first, so a later reconnect does not resend the user check.
	/// </summary>
	private void OnConnectedGs() {
		OnlineEvent.onConnectedGs -= OnConnectedGs;
		SendCheckUser();
	}

	/// <summary>
	/// The reply arrives in OnSCheckNewUser, which picks the new-user or returning-user panel.
	/// </summary>
	private void SendCheckUser() {
		CCheckNewUser msg = new CCheckNewUser();
		msg.phoneNumber = phoneNum;
		Client2Gs.Ins.Send(msg, typeof(SCheckNewUser));
	}

	void OnSCheckBackupPasswordSms(SCheckBackupPasswordSms msg) {
		if(msg.correct) {
			ActivePanel(m_setPassword);
		} else {
			AlertBox.Show(cfg.Consts.TIP_SMS_CODE_ERROR);
		}
	}

	void SendCSendSms() {
		if(Utils.CheckPhoneNum(phoneNum)) {
			CSendSms msg = new CSendSms();
			msg.phoneNumber = phoneNum;
			Client2Gs.Ins.Send(msg, typeof(SSendSms));
		}
	}

	void SendBackPassword() {
		if(Utils.CheckPhoneNum(phoneNumToBackup)) {
			CBackPassword msg = new CBackPassword();
			msg.phoneNumber = phoneNumToBackup;
			Client2Gs.Ins.Send(msg, typeof(SBackPassword));
		}
	}

	/// <summary>
	/// Routes on the loginUserType that OnSLogin stored. A visitor stays on this view and is asked
	/// to choose teacher or student; any type other than student or visitor opens the teacher main
	/// panel.
	/// </summary>
	void OnSLoginFinish(SLoginFinish msg) {
        if (Singleton<LoginMgr>.Ins.loginUserType == UserType.STUDENT) {
            ViewMgr.Ins.ShowView<ChuangGuanEntry>();
        } else if (Singleton<LoginMgr>.Ins.loginUserType == UserType.VISTOR) {
            ActivePanel(m_teacherOrStudent);
        } else {
            ViewMgr.Ins.ShowView<TeacherMainPanel>();
        }
	}

	/// <summary>
	/// Subscribes all nine reply handlers each time the view is shown. The param "chooseIdentify"
	/// jumps straight to the identity chooser. Otherwise the saved number and password fill the
	/// inputs only when both pass the checks called with false, and the main panel is shown.
	/// </summary>
	protected override void onShow(object param = null, string childView = null){
		SCheckNewUser.handler += OnSCheckNewUser;
		SSendSms.handler += OnSSendSms;
		SCheckSms.handler += OnSCheckSms;
		SCreateUser.handler += OnSCreateUser;
		SLogin.handler += OnSLogin;
		SBackPassword.handler += OnSBackPassword;
		SCheckBackupPasswordSms.handler += OnSCheckBackupPasswordSms;
		SChangePassword.handler += OnSChangePassword;
		SLoginFinish.handler += OnSLoginFinish;
		if(param != null && param.ToString().Equals("chooseIdentify")) {
			ActivePanel(m_teacherOrStudent);
		} else {
			// This local shadows the field, so the field phoneNum is not set from the saved
			// preferences here.
			string phoneNum = Utils.GetPrefs(LoginMgr.PREF_PHONENUMBER, string.Empty);
			string password = Utils.GetPrefs(LoginMgr.PREF_PASSWORD, string.Empty);
			if(Utils.CheckPhoneNum(phoneNum, false) && Utils.CheckPassword(password, false)) {
				View.SetLabelText(txt_userPhoneNum, phoneNum);
				View.SetInputText(inp_phoneNum, phoneNum);
				View.SetInputText(inp_password, password);
			}
			ActivePanel(m_main);
		}
	}

	/// <summary>
	/// Removes exactly the handlers added in onShow. A hidden panel then ignores replies, and
	/// showing it again does not subscribe twice.
	/// </summary>
	protected override void onHide(string childView = null){
		SCheckNewUser.handler -= OnSCheckNewUser;
		SSendSms.handler -= OnSSendSms;
		SCheckSms.handler -= OnSCheckSms;
		SCreateUser.handler -= OnSCreateUser;
		SLogin.handler -= OnSLogin;
		SBackPassword.handler -= OnSBackPassword;
		SCheckBackupPasswordSms.handler -= OnSCheckBackupPasswordSms;
		SChangePassword.handler -= OnSChangePassword;
		SLoginFinish.handler -= OnSLoginFinish;
	}


	protected override void onDestroy(){
	}

	/// <summary>
	/// After a successful change, saves the credentials and logs in at once. The reply then goes
	/// through OnSLogin like a normal login. A failed change shows nothing.
	/// </summary>
	void OnSChangePassword(SChangePassword msg) {
		if(msg.success) {
			backupPassword = false;
			Singleton<LoginMgr>.Ins.SavePhoneNumberAndPasswordToPref(msg.phoneNumber, msg.password);
			phoneNum = Singleton<LoginMgr>.Ins.phoneNum = msg.phoneNumber;
			Singleton<LoginMgr>.Ins.password = msg.password;
			CLogin cmsg = new CLogin();
			cmsg.phoneNumber = msg.phoneNumber;
			cmsg.password = msg.password;
			Client2Gs.Ins.Send(cmsg, typeof(SLogin));
		}
	}

	/// <summary>
	/// Reuses the code-entry panel for recovery and clears any old code. A 60-second countdown runs
	/// in txt_codeTime, and the resend button is hidden until the countdown callback shows it
	/// again.
	/// </summary>
	void OnSBackPassword(SBackPassword msg) {
		if(msg.success) {
			ActivePanel(m_newUserFillCode);
			View.SetInputText(inp_code, string.Empty);
			TimeDown.ShowCountDown("秒后重新发送", 60, this.gameObject, txt_codeTime, delegate() {
				txt_codeTime.SetActive(false);
				btn_resendCode.SetActive(true);
				Singleton<LoginMgr>.Ins.canSendSms = true;
				View.SetLabelText(txt_sendSmsPhone, "点击发送验证码");
			});
			View.SetLabelText(txt_sendSmsPhone, "验证码已发送至" + phoneNumToBackup);
			txt_codeTime.SetActive(true);
			btn_resendCode.SetActive(false);
		} else {
			AlertBox.Show(msg.reason);
		}
	}

	/// <summary>
	/// Registration-flow counterpart of OnSCheckBackupPasswordSms; both go to the set-password
	/// panel on a correct code.
	/// </summary>
	void OnSCheckSms(SCheckSms msg) {
		if(msg.correct) {
			ActivePanel(m_setPassword);
		} else {
			AlertBox.Show(cfg.Consts.TIP_SMS_CODE_ERROR);
		}
	}

	/// <summary>
	/// Clearing canSendSms matters because OnSCheckNewUser reads it to choose between the resend
	/// button and the countdown text when the code panel is opened again. The countdown callback
	/// sets it back to true after 60 seconds.
	/// </summary>
	void OnSSendSms(SSendSms msg) {
		if(msg.success) {
			TimeDown.ShowCountDown("秒后重新发送", 60, this.gameObject, txt_codeTime, delegate() {
				txt_codeTime.SetActive(false);
				btn_resendCode.SetActive(true);
				Singleton<LoginMgr>.Ins.canSendSms = true;
				View.SetLabelText(txt_sendSmsPhone, "点击发送验证码");
			});
			View.SetLabelText(txt_sendSmsPhone, "验证码已发送至" + phoneNum);
			txt_codeTime.SetActive(true);
			btn_resendCode.SetActive(false);
			Singleton<LoginMgr>.Ins.canSendSms = false;
		}else {
			AlertBox.Show(cfg.Consts.TIP_REQUEST_ERROR);
		}
	}

	/// <summary>
	/// A new user gets the code panel with no SMS sent yet. If canSendSms is true, the resend
	/// button acts as the send button; otherwise the earlier "sent to" state is shown. A returning
	/// user gets the password panel, prefilled only when the typed number equals the saved one.
	/// </summary>
	void OnSCheckNewUser(SCheckNewUser msg) {
		if(msg.newUser) {
			ActivePanel(m_newUserFillCode);
			View.SetInputText(inp_code, string.Empty);
			if(Singleton<LoginMgr>.Ins.canSendSms) {
				btn_resendCode.SetActive(true);
				txt_codeTime.SetActive(false);
				View.SetLabelText(txt_sendSmsPhone, "点击发送验证码");
			} else {
				btn_resendCode.SetActive(false);
				txt_codeTime.SetActive(true);
				View.SetLabelText(txt_sendSmsPhone, "验证码已发送至" + phoneNum);
			}
		} else {
			ActivePanel(m_oldUserLogin);
			View.SetLabelText(txt_userPhoneNum, phoneNum);
			string prefPhone = Utils.GetPrefs(LoginMgr.PREF_PHONENUMBER, string.Empty);
			string prefPassword = Utils.GetPrefs(LoginMgr.PREF_PASSWORD, string.Empty);
			if(!phoneNum.Equals(prefPhone)) {
				View.SetInputText(inp_password, string.Empty);
			} else {
				View.SetInputText(inp_password, prefPassword);
			}

		}
	}

	/// <summary>
	/// Only errorCode 0 stores roleId and moves on to the identity chooser. Codes 1 to 3 show a
	/// tip, and any other code does nothing visible.
	/// </summary>
	void OnSCreateUser(SCreateUser msg) {
		if(msg.errorCode == 0) {
			Singleton<LoginMgr>.Ins.roleId = msg.roleId;
			ActivePanel(m_teacherOrStudent);
		} else if(msg.errorCode == 1) {
			AlertBox.Show(cfg.Consts.TIP_PHONE_NUMBER_FORMAT_ERROR);
		} else if(msg.errorCode == 2) {
			AlertBox.Show(cfg.Consts.TIP_PASSWORD_FORMAT_ERROR);
		} else if(msg.errorCode == 3) {
			AlertBox.Show(cfg.Consts.TIP_PHONE_IS_REGISTERED);
		}
	}

	/// <summary>
	/// Hides all seven sub-panels, then shows go. go must not be null; a GameObject outside this
	/// list is just shown on top of whatever was already hidden.
	/// </summary>
	void ActivePanel(GameObject go) {
		m_main.SetActive(false);
		m_inputPhoneNum.SetActive(false);
		m_oldUserLogin.SetActive(false);
		m_newUserFillCode.SetActive(false);
		m_setPassword.SetActive(false);
		m_teacherOrStudent.SetActive(false);
		m_forgetPassword.SetActive(false);
		go.SetActive(true);
	}

	/// <summary>
	/// Uses the field phoneNum set on the phone-input panel, not the typed password panel number.
	/// The credentials go into LoginMgr before the reply arrives.
	/// </summary>
	void OnClickLogin(GameObject go) {
		string password = View.GetInputText(inp_password);
		if(Utils.CheckPhoneNum(phoneNum) && Utils.CheckPassword(password)) {
			Singleton<LoginMgr>.Ins.phoneNum = phoneNum;
			Singleton<LoginMgr>.Ins.password = password;
			CLogin msg = new CLogin();
			msg.phoneNumber = phoneNum;
			msg.password = password;
			Client2Gs.Ins.Send(msg, typeof(SLogin));
		}
	}

	/// <summary>
	/// On success this only records the user and type; switching views waits for the separate
	/// SLoginFinish message. Codes above 5 are ignored silently.
	/// </summary>
	void OnSLogin(SLogin msg) {
		if(msg.errorCode == 0) {
			Singleton<LoginMgr>.Ins.loginUser = phoneNum;
			Singleton<LoginMgr>.Ins.loginUserType = msg.userType;
		} else if(msg.errorCode == 1) {
			AlertBox.Show(cfg.Consts.TIP_PHONE_NUMBER_FORMAT_ERROR);
		} else if(msg.errorCode == 2) {
			AlertBox.Show(cfg.Consts.TIP_PASSWORD_FORMAT_ERROR);
		} else if(msg.errorCode == 3) {
			AlertBox.Show(cfg.Consts.TIP_PHONE_IS_REGISTERED);
		}else if(msg.errorCode == 4) {
			AlertBox.Show(cfg.Consts.TIP_USER_NOT_EXISTS);
		}else if(msg.errorCode == 5) {
			AlertBox.Show(cfg.Consts.TIP_WRONG_PASSWORD);
		}
	}

	/// <summary>
	/// The indexes 0 to 31 must match the order of the GameObjects list in the GameObjectData
	/// component on this object. Reordering that list rewires every button and panel.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		GameObjectData uiCtrl = this.gameObject.GetComponent<GameObjectData>();
		btn_login = uiCtrl.GameObjects[0].gameObject;
		inp_password = uiCtrl.GameObjects[1].gameObject;
		btn_toLogin = uiCtrl.GameObjects[2].gameObject;
		m_main = uiCtrl.GameObjects[3].gameObject;
		btn_forgetPassword = uiCtrl.GameObjects[4].gameObject;
		m_forgetPassword = uiCtrl.GameObjects[5].gameObject;
		btn_forgetToLogin = uiCtrl.GameObjects[6].gameObject;
		m_teacherOrStudent = uiCtrl.GameObjects[7].gameObject;
		m_studentToggle = uiCtrl.GameObjects[8].gameObject;
		m_teacherToggle = uiCtrl.GameObjects[9].gameObject;
		inp_forgetPhoneNum = uiCtrl.GameObjects[10].gameObject;
		btn_backPassword = uiCtrl.GameObjects[11].gameObject;
		btn_notice = uiCtrl.GameObjects[12].gameObject;
		m_inputPhoneNum = uiCtrl.GameObjects[13].gameObject;
		btn_inputPhoneNumToMain = uiCtrl.GameObjects[14].gameObject;
		inp_phoneNum = uiCtrl.GameObjects[15].gameObject;
		btn_finishInputPhoneNum = uiCtrl.GameObjects[16].gameObject;
		m_oldUserLogin = uiCtrl.GameObjects[17].gameObject;
		btn_oldUserLoginToInputPhoneNum = uiCtrl.GameObjects[18].gameObject;
		txt_userPhoneNum = uiCtrl.GameObjects[19].gameObject;
		m_newUserFillCode = uiCtrl.GameObjects[20].gameObject;
		btn_fillCodeToInputPhoneNum = uiCtrl.GameObjects[21].gameObject;
		btn_fillCodeFinish = uiCtrl.GameObjects[22].gameObject;
		inp_code = uiCtrl.GameObjects[23].gameObject;
		btn_resendCode = uiCtrl.GameObjects[24].gameObject;
		txt_codeTime = uiCtrl.GameObjects[25].gameObject;
		m_setPassword = uiCtrl.GameObjects[26].gameObject;
		btn_setPasswordToInputPhoneNum = uiCtrl.GameObjects[27].gameObject;
		inp_setPassword = uiCtrl.GameObjects[28].gameObject;
		btn_finishSetPassword = uiCtrl.GameObjects[29].gameObject;
		btn_chooseIdentityFinish = uiCtrl.GameObjects[30].gameObject;
		txt_sendSmsPhone = uiCtrl.GameObjects[31].gameObject;
		// Registers with ViewMgr only after every field is assigned.
		ViewMgr.Ins.addView(this);
	}

}
