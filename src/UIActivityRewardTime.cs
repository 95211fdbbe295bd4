/*
 * Drives the countdown label to the next reward collection, using the moment held by
 * UIActivityRewardManager. Show turns the display on when the player has rank data, subscribes
 * once to OnRewardCollectionTimeChanged, asks the SDK for the collection time and refreshes the
 * reached flag. Hide unsubscribes. Each frame, Update splits the remaining seconds into days,
 * hours, minutes and seconds for the label, or shows dashes when there is no data.
 */
using UnityEngine;

//奖励的倒计时
public class UIActivityRewardTime : MonoBehaviour {

    private bool lockTime = false;
    private bool hasData;
    private UILabel labTime;

    private bool isTimeReach = false;
    private long remainSeconds;
    private long tempIntVal2;
    private System.DateTime lastCollectTime;
    private string tempTime;
    private long day;
    private long hour;
    private long mini;
    private long sen;
    /// <summary>
    /// Stops the same listener being added twice across repeated Show calls.
    /// </summary>
    private bool hasListener = false;

    public void Init() {
        // Called at the start of each ShowPage, so the label shows dashes until Show decides.
        hasData = false;
    }

    private void Awake() {
        labTime = GetComponent<UILabel>();
    }

    public void Show(bool show) {
        hasData = show;
        if (!hasListener) {
            GameEventDispatcher.addListener("OnRewardCollectionTimeChanged", OnRewardCollectionTimeChangedEvent);
            hasListener = true;
        }
        GetEndTime();
        ResetRewardTime();
    }

    public void Hide() {
        GameEventDispatcher.removeListener("OnRewardCollectionTimeChanged", OnRewardCollectionTimeChangedEvent);
        hasListener = false;
    }

    //重置奖励的时间
    private void ResetRewardTime() {
        if (UIActivityRewardManager.Instance.CanCollection) {
            isTimeReach = true;
        }
        else {
            lockTime = false;
            isTimeReach = false;
        }
    }

    private bool tempIsTimeReach = false;
    private void Update() {
        UpdateTime();
    }

    void UpdateTime() {
        if (hasData) {
            if (lockTime) {
                return;
            }

            System.DateTime nowTime = System.DateTime.Now;
            System.TimeSpan ts = UIActivityRewardManager.Instance.GetCanRewardTime().Subtract(System.DateTime.Now);
            remainSeconds = (long)ts.TotalSeconds;
            // Once the collection moment has passed, the remaining time is held at 0 and a fresh
            // time is requested from the SDK. This repeats every frame while the moment stays
            // passed.
            if (remainSeconds < 0) {
                remainSeconds = 0; GetEndTime();
            }
            tempIsTimeReach = (remainSeconds <= 0);
            // Example: 90061 seconds gives 1 day, 1 hour, 1 minute and 1 second.
            day = remainSeconds / (24 * 60 * 60);
            remainSeconds = remainSeconds - day * (24 * 60 * 60);
            hour = remainSeconds / (60 * 60);
            remainSeconds = remainSeconds - hour * (60 * 60);
            mini = remainSeconds / (60);
            remainSeconds = remainSeconds - mini * (60);

            // With a day or an hour left, the label shows days, hours and minutes, e.g.
            // "01天01时01分". Below an hour it shows hours, minutes and seconds, so 125 seconds gives
            // "00时02分05秒".
            if ((day + hour) > 0) {
                tempTime = (day >= 10 ? day + "" : "0" + day) + "天" + (hour >= 10 ? hour + "" : "0" + hour) + "时" + (mini >= 10 ? mini + "" : "0" + mini) + "分";
            }
            else {
                tempTime = (hour > 10 ? hour + "" : "0" + hour) + "时" + (mini >= 10 ? mini + "" : "0" + mini) + "分" + (remainSeconds >= 10 ? remainSeconds + "" : "0" + remainSeconds) + "秒";
            }
            labTime.text = tempTime;
            if (tempIsTimeReach) {
                // While the time is reached, this event is sent every frame.
                GameEventDispatcher.dispatcherEvent("OnRewardCollectionTimeChanged", new OnRewardCollectionTimeChanged(true));
            }
        }
        else {
            labTime.text = "- -";
        }
    }

    void GetEndTime() {
        AldeniaManager.instance.aldeniaSDK.CollectionCompetitionReward((result) => {
            if (!string.IsNullOrEmpty(result)) {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject((result));
                if (AldeniaSDK.isJsonHasKey(jd, "getRewardTime")) {
                    long rewardTime = long.Parse(jd["getRewardTime"].ToString());
                    // Any value is stored, negatives included, and a negative value makes
                    // CanCollection false.
                    UIActivityRewardManager.Instance.NextRewardTime = rewardTime;
                }
            }

        });
    }

    void OnRewardCollectionTimeChangedEvent(object sender, GameEvent evt) {
        OnRewardCollectionTimeChanged info = evt as OnRewardCollectionTimeChanged;
    }
}
