/*
 * Lets the player change their nickname through the SDK. On success, or on a close after
 * confirming, it closes the panel and asks the rank panel to reload.
 */
using UnityEngine;

public class UpdateNicknameUI : MonoBehaviour
{
	public UILabel inputText;
	private bool hasEdited = false;
	private bool closeable = false;


	public void OnEditor(){
		// The first edit clears the label's starting text, and later edits keep what was typed.
		if (!hasEdited) {
			hasEdited = true;
			inputText.text = "";
		}
	}

	public void OnClose(){
		if (closeable) {
			UIManager.instance.HidePanel("UpdateNicknamePanel", false);
			UIManager.instance.GetPanel("RankPanel").SendMessage("GetGameRank");
		}
	}

	public void OnConfirm(){
		string nickname = "";
		// Text is read only after an edit, so untouched starting text is never sent.
		if (hasEdited) {
			nickname  = inputText.text;
		}
		Debug.Log(nickname);
		// Set even when the name is empty, so OnClose works after any confirm attempt.
		closeable = true;
		if (!string.IsNullOrEmpty (nickname)) {
			AldeniaManager.instance.aldeniaSDK.UpdateNickName (nickname, "", new CallBack_Void_B (UpdateResult));
		} else {
			UIManager.instance.showAlertTip ("昵称不能为空");
		}
			
	}

	public void UpdateResult(bool success){
		Debug.Log ("UpdateResult---" + success);
		// On failure the panel stays open.
		if (success) {
			UIManager.instance.HidePanel ("UpdateNicknamePanel", false);
			UIManager.instance.GetPanel ("RankPanel").SendMessage ("GetGameRank");
		}
	}
}
