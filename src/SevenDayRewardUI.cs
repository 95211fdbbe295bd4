using UnityEngine;
using Union.UI;

public class SevenDayRewardUI : MonoBehaviour {
	public const string Name = "DailyLoginPanel";
	public static SevenDayRewardUI self;
	
	/// <summary>
	/// Reward for each day of the streak; day 7 and later always give 2000.
	/// </summary>
	int[] coinNum = new int[]{100, 200, 400, 600, 800, 1000, 2000};
	public UnityEngine.GameObject[] items;
	public UILabel coinNumLabel;
	
	private int loginDay = 1;
	private bool isGet = true;
	
	void Awake () {
		self = this;
	}
	
	void OnEnable()
	{
		Show();	
	}
	
	public void Show()
	{
		getLoginDay();
		if (isGet){
			return;
		}
		coinNumLabel.text = "x" + coinNum[loginDay - 1];
	}
	
	public void OnSure()
	{
		// Today's reward is claimed once; after that the button only closes the panel.
		if (isGet)
		{
			UIManager.instance.HidePanel(Name, false);
			return;
		}
		// Caps the streak at 7 so the index stays within coinNum.
		if (loginDay >= 7) loginDay = 7;
		PlayerPrefs.SetString("loginDay", MD5Code.Encode(System.DateTime.Now.ToString("yyyyMMdd") + "_" + loginDay + "_1"));
		PlayerPrefs.Save();
		UIManager.instance.HidePanel(Name, false);
		ItemManager.instance.AddItem(ItemID.Coin, coinNum[loginDay - 1]);
		UIManager.instance.showAlertTip("获得" + coinNum [loginDay - 1] + "金币");
	}
	
	private void getLoginDay()
	{
		// The saved value holds the date, streak day and a claimed flag; with nothing saved the
		// default gives streak 1 and no claim.
		isGet = true;
		string deCodeStr = MD5Code.Decode(PlayerPrefs.GetString("loginDay", MD5Code.Encode("-1_0_0")));
		string[] arr = deCodeStr.Split("_"[0]);
		loginDay = int.Parse(arr[1]);
		// The whole date is compared: a claim made yesterday extends the streak, an older one
		// starts it again.
		if (arr[0] != System.DateTime.Now.ToString("yyyyMMdd"))
		{
			isGet = false;
			loginDay = arr[0] == System.DateTime.Now.AddDays(-1).ToString("yyyyMMdd") ? loginDay + 1 : 1;
		}else
		{
			if (int.Parse(arr[2]) == 0)
				isGet = false;
		}
		if (loginDay >= 7) loginDay = 7;
	}
	
	public void onGotNextModel(string id, GameObject obj){
		Destroy (obj);		
	}
}
