/*
 * Shows the leaderboard panel. Each enable scrolls back to the top and, except on the first open
 * while online, asks RankManager for the rank list. OnGetGameRank then rebuilds one row per user
 * under the grid and fills in the player's own rank, score and end time. The first open only
 * records a PlayerPrefs flag and, when online, opens the nickname panel instead of loading the
 * list.
 */
using UnityEngine;

public class RankUI : MonoBehaviour
{
    public UIGrid grid;
    public UILabel timeLabel;
    public UILabel scoreLabel;
    public UILabel rankLabel;
    public Transform DragPanel;

    AldeniaUserInfo[] infos;
    public int curColumnId;
    public GameObject rewardBtn;

    RankManager rankManager;

    /// <summary>
    /// Rows built by OnGetGameRank, kept so DestroyRankItem can remove them before a rebuild or on
    /// close.
    /// </summary>
    private GameObject[] rankItemList;

    private int count = 0;

    void OnEnable()
    {
        // The reward button is hidden when the SDK's IsCM check returns true.
        rewardBtn.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());

        rankManager = RankManager.instance;
        
        // Resets the scroll view's position, clip offset and spring target so the list opens at
        // the top.
        DragPanel.transform.localPosition = Vector3.zero;
        DragPanel.transform.GetComponent<UIPanel>().clipOffset = Vector3.zero;
        DragPanel.GetComponent<SpringPanel>().target = Vector3.zero;
        // OnEnable runs before Start, so on the first open the flag is still 0: with internet, no
        // list is fetched and Start opens the nickname panel. Without internet, or on later opens,
        // the list is fetched.
        if (PlayerPrefs.GetInt("firstOpenRank", 0) != 0 || !PaymentManager.instance.paymentSdk.isHaveInternet)
        {
            GetGameRank();
        }
    }
    void Start()
    {
        if (PlayerPrefs.GetInt("firstOpenRank", 0) == 0)
        {
            PlayerPrefs.SetInt("firstOpenRank", 1);
            if (PaymentManager.instance.paymentSdk.isHaveInternet)
            {
                UIManager.instance.ShowPanel("UpdateNicknamePanel");
            }
        }
    }

    /**
    * 获取游戏排行列表
    */
    public void GetGameRank()
    {
        Debug.Log("GetGameRank");
        rankManager.GetGameRank(OnGetGameRank);
    }

    /**
     * 获取游戏排行成功，构建视图
     */
    private void OnGetGameRank()
    {
        // Old rows are removed first so a second reply does not stack rows twice.
        DestroyRankItem();

        infos = rankManager.rankUsersInfo;
        // A null list leaves the grid empty, but the player's own rank, score and time are still
        // written below.
        if (infos != null)
        {
            AldeniaUserInfo userInfo;
            GameObject rankItemObject = Resources.Load("UI/RankListItem", typeof(GameObject)) as GameObject;

            rankItemList = new GameObject[infos.Length];
            for (int j = 0; j < infos.Length; j++)
            {
                userInfo = infos[j];

                GameObject child = (GameObject)GameObject.Instantiate(rankItemObject);
                rankItemList[j] = child;
                child.name = "item" + j;
                child.SetActive(true);
                child.transform.parent = grid.transform;
                child.transform.localScale = Vector3.one;

                //设置名次
                if (userInfo.rank == 1)
                {
                    child.transform.FindChild("icon").gameObject.SetActive(true);
                    child.transform.FindChild("id").gameObject.SetActive(false);
                    child.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "ph_1";
                }
                else if (userInfo.rank == 2)
                {
                    child.transform.FindChild("icon").gameObject.SetActive(true);
                    child.transform.FindChild("id").gameObject.SetActive(false);
                    child.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "ph_2";
                }
                else if (userInfo.rank == 3)
                {
                    child.transform.FindChild("icon").gameObject.SetActive(true);
                    child.transform.FindChild("id").gameObject.SetActive(false);
                    child.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "ph_3";
                }
                else
                {
                    child.transform.FindChild("icon").gameObject.SetActive(false);
                    child.transform.FindChild("id").gameObject.SetActive(true);
                }

                child.transform.FindChild("id").GetComponent<UILabel>().text = userInfo.rank + ".";

                //游戏得分
                child.transform.FindChild("userScore").GetComponent<UILabel>().text = userInfo.score == null ? "" : userInfo.score;
                //用户昵称
                child.transform.FindChild("userName").GetComponent<UILabel>().text = userInfo.nickName == null ? "" : userInfo.nickName;

                count++;
            }
        }
        grid.repositionNow = true;
        grid.Reposition();
        // Turning the drag panel off and on again makes its clipping mask update after the
        // rebuild.
        DragPanel.gameObject.SetActive(false);//由于遮罩问题，需要先false再true
        DragPanel.gameObject.SetActive(true);


        timeLabel.text = rankManager.overTime;
        rankLabel.text = rankManager.mUserInfo.rank + "";
        scoreLabel.text = rankManager.mUserInfo.score == null ? "" : rankManager.mUserInfo.score;

    }

    public void DestroyRankItem()
    {
        if (rankItemList != null)
        {
            for (int i = 0; i < rankItemList.Length; i++)
            {
                GameObject.Destroy(rankItemList[i]);
            }
            // Cleared so a second call finds nothing to destroy.
            rankItemList = null;
        }
    }
    public void OnClose()
    {
        DestroyRankItem();
        UIManager.instance.HidePanel("RankPanel");
    }

    public void GetReward() {
        Debug.Log("Get Reward");
        // Opens the SDK's daily rank page with an empty first argument.
        AldeniaManager.instance.aldeniaSDK.openOldRank("", "dailyRank");
    }


}
