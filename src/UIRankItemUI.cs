/*
 * Shows one row of the ranking list and passes its challenge button on to the competition panel,
 * along with the bound entry.
 */
using UnityEngine;

public class UIRankItemUI : MonoBehaviour {

    public UILabel labNickName;
    public UILabel labAttack;
    public UILabel labScore;
    public UILabel labRank;
    public UISprite spAvatar;
    private ActivityRankItem mBindData;

    public void BindData(ActivityRankItem item) {
        mBindData = item;
        // A null entry shows dashes in every field and leaves the avatar unchanged; the challenge
        // button then passes null.
        if (item == null) {
            labNickName.text = "-";
            labAttack.text = "-";
            labScore.text = "-";
            labRank.text = "-";
        }
        else {
            labNickName.text = item.nickName;
            labAttack.text = "" + item.fightValue;
            labScore.text = "" + item.score;
            // 99999999 is the marker for an unranked player.
            labRank.text = item.rank == 99999999  ? "暂无" : "" + item.rank;
            if (spAvatar != null) {
                spAvatar.spriteName = UIAvatarManager.GetAvatar(item.avatarId).spriteName;
                spAvatar.MakePixelPerfect();
            }
        }
    }

    public void OnChanllenge() {
        UICompetitionPanel.instance.OnChanllenge(mBindData);
    }
}
