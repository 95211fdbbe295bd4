/*
 * Shows a titled message panel above all others and runs an optional callback once it is closed.
 */
using UnityEngine;

public class TipUI : MonoBehaviour{

    /**
        使用方法
        TipUI.Show(titleStr, contentStr, callBack);
    */

    public const string Name = "UITipPanel";
    public static TipUI instance;

    public UILabel titleLabel;
    public UILabel contentLabel;
	private CallBack_Void callBack;
	
    void Awake()
    {
        instance = this;
    }
    
    public static void Show(string title, string content, CallBack_Void _callBack = null)
    {
        int depth = UIManager.instance.GetTopPanelZ() + 500;
        UIManager.instance.ShowPanel(Name, depth);
        instance.titleLabel.text = title;
        instance.contentLabel.text = content;
		// Replaces any callback from an earlier Show, so only the latest one runs on close.
		instance.callBack = _callBack;
    }

	public void OnClose()
	{
		// Hides first and then runs the callback. With no callback it only hides.
		UIManager.instance.HidePanel(Name, false);

		if(callBack != null)
		{
			callBack();
		}
	}
}
