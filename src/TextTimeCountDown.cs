/*
 * Shows a seconds countdown on a Text component and calls onFinish once when it reaches zero.
 * ShowCountDown attaches or reuses the component and starts it, either with a time taken from a
 * named TimeCountDown or with an explicit time and a string format id. Update then ticks the time
 * down each frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextTimeCountDown : MonoBehaviour {

	private Text mText;
	public delegate void CountDownDeletage();
	public CountDownDeletage onCountDown;
	/*倒计时结束后*/
	public CountDownDeletage onFinish;
	public float remainTime;
	public bool mRunning = false;
	private int strFormat;

	void Start()
	{
		mText = gameObject.GetComponent<Text>();
	}

	// Update is called once per frame
	void Update ()
	{
		//开启计时器
		if(remainTime > 0)
		{
			mRunning = true;
		}
		//计时器循环
		if(mRunning)
		{
			if(remainTime <= 0)
			{
				// When time runs out, the text shows "0", onFinish is called, and mRunning is
				// cleared so onFinish fires only once.
				mText.GetComponent<Text>().text = 0.ToString();
				if (onFinish != null)
					onFinish();
				mRunning = false;
				return;
			}

			remainTime -= Time.deltaTime;
			// The displayed value is truncated, so 2.48 seconds shows "2". A positive strFormat
			// passes that integer to Utils.GetString.
			if (strFormat > 0)
			{
				mText.GetComponent<Text>().text = Utils.GetString(strFormat, (int)remainTime);
			}
			else
			{
				mText.GetComponent<Text>().text = ((int)remainTime).ToString();
			}

		}
	}

	/// <summary>
	/// 显示倒数时间
	/// </summary>
	/// <param name="key">key 要求必须与timecountdown key一致.</param>
	/// <param name="txtCountDown">Txt count down.</param>
	/// <param name="func">Func.</param>
	public static void ShowCountDown(string key, GameObject txtCountDown, CountDownDeletage func = null )
	{
		TextTimeCountDown textCountDownScript = txtCountDown.GetComponent<TextTimeCountDown>();
		
		if(!textCountDownScript)
		{
			txtCountDown.AddComponent<TextTimeCountDown>();
			textCountDownScript = txtCountDown.GetComponent<TextTimeCountDown>();
		}
		
		TimeCountDown timeCountDownScript = TimeManager.TimeCountDownByClockName(key);
		// If no clock matches the key, the component stays attached but is not started.
		if(timeCountDownScript == null)
			return;
		
		textCountDownScript.remainTime = timeCountDownScript.remainTime;
		textCountDownScript.mRunning = true;
		textCountDownScript.onFinish = func;
	}
	
	public static void ShowCountDown(int strFormat, float remainTime, GameObject txtCountDown, CountDownDeletage func = null)
	{
		TextTimeCountDown textCountDownScript = txtCountDown.GetComponent<TextTimeCountDown>();
		
		if(!textCountDownScript)
		{
			txtCountDown.AddComponent<TextTimeCountDown>();
			textCountDownScript = txtCountDown.GetComponent<TextTimeCountDown>();
		}

		textCountDownScript.remainTime = remainTime;
		textCountDownScript.strFormat = strFormat;
		textCountDownScript.mRunning = true;
		textCountDownScript.onFinish = func;
	}
}
