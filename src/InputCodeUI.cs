/*
 * Clears the typed code on each enable. A non-empty code goes to joymengSDK.getCDKeyData and the
 * panel closes; an empty one shows an alert tip and keeps the panel open.
 */
using UnityEngine;


public class InputCodeUI : MonoBehaviour {

    public UILabel inputText;

    void OnEnable()
    {
        inputText.text = "";
    }

    void Update()
    {
    }

    public void OnSure()
    {
		if (inputText.text != null && inputText.text.Length > 0) {
			string cdKey = inputText.text;
			JoymengManager.instance.joymengSDK.getCDKeyData(cdKey);
			OnClose ();
		}else{
			UIManager.instance.showAlertTip("请输入兑换码！");
		}
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel("InputCodeView");
    }
}
