using UnityEngine;

// the role screen's way into the competition; a player without an avatar and nickname sets them first
public class UIActivityEnter : MonoBehaviour
{
    public int roleId;

    public void OnActivity()
    {
        if (UIActivityManager.Instance.HasUpdateUserInfo)
        {
            UICompetitionPanel.Show(EnterActivityFrom.选人界面, roleId, null, false);
        }
        else
        {
            UIUpdateActivityAvatarPanel.Show(result =>
            {
                if (result) UICompetitionPanel.Show(EnterActivityFrom.选人界面, roleId, null, true);
            }, UIActivityManager.Instance.Avatarid);
        }
    }
}
