using UnityEngine;

// the task line on the role screen; tapping it opens the task's gift
public class UI_TaskItem : MonoBehaviour
{
    public UILabel desLabel;
    UITaskMessage message;

    public void Refresh(UITaskMessage msg)
    {
        message = msg;
        gameObject.SetActive(msg != null);
        if (msg != null) desLabel.text = msg.taskDes;
    }

    public void OnClick()
    {
        if (message != null) TaskGiftUI.Show(message);
    }
}
