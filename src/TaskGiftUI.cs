/*
 * Shows one task's gift package with its price and a buy or claim button, and closes itself when
 * told that task changed. Show opens the panel and calls Refresh on the static instance set in
 * Awake. Refresh stores the message that OnBuyClick and OnUITaskChange read later. The component's
 * first TweenPosition plays in on Refresh, and the second plays on OnClose. Awake and OnDestroy
 * pair the listener registration, so a destroyed panel stops receiving task events.
 */
using UnityEngine;

public class TaskGiftUI : MonoBehaviour
{
    public const string Name = "TaskGiftPanel";
    
    //UI元素
    public UISprite itemSprite;
    public UILabel desLabel;
    public UILabel itemNum;
    public PriceItem currency;
    public static TaskGiftUI instance;
    public TweenPosition[] tps;
    public GameObject spFinger;
    public UIButtonLabel btnLabel;
    public UISprite closeSprite;

    UITaskMessage message;

    void Awake()
    {
        instance = this;
        GameEventDispatcher.addListener ("UITaskChangeEvent", OnUITaskChange);
    }
    
    void OnDestroy(){
        GameEventDispatcher.removeListener ("UITaskChangeEvent", OnUITaskChange);
    }

    public static void Show(UITaskMessage _message)
    {
        // Relies on this panel's Awake having set instance before Refresh is called.
        UIManager.instance.ShowPanel(Name, 0);
        instance.Refresh(_message);
    }

	public void OnClose()
	{
        // tps[1] is the exit tween. It is reset to its start so repeated closes replay it.
        if (tps [1] != null) {
            tps [1].ResetToBeginning ();
            tps [1].PlayForward ();
        }
	}

    public void HidePanel() {
        UIManager.instance.HidePanel(Name, false);
    }
    
    public void Refresh(UITaskMessage _message)
    {
        message = _message;

        // On the JM_COOKIE channel the close button gets a different sprite, colour and position.
        if (GameDataManager.getCurrentChannel () == GameChannel.JM_COOKIE) {
            closeSprite.color = new Color (255f, 255f, 255f, 255f);
            closeSprite.transform.localPosition = new Vector3 (303f, 68f, 0f);
            UIButton btn = closeSprite.GetComponent<UIButton> ();
            btn.defaultColor = new Color (255f, 255f, 255f, 255f);
            btn.normalSprite = "sj_chacha";
            closeSprite.spriteName = "sj_chacha";
            closeSprite.MakePixelPerfect ();
        }

        // Re-read on every refresh. The first TweenPosition on this object is the entry animation.
        tps = gameObject.GetComponents<TweenPosition>();
        if (tps [0] != null) {
            tps [0].ResetToBeginning ();
            tps [0].PlayForward ();
        }

        desLabel.text = message.giftPanelMessage;
        itemSprite.spriteName = message.packages[0].spriteName;
        itemSprite.MakePixelPerfect ();
        // Scales the first package's sprite to 100 wide while keeping its aspect. For example, a
        // 200 × 150 sprite becomes 100 × 75.
        int height = (int)((float)itemSprite.height / itemSprite.width * 100f);
        itemSprite.SetDimensions (100, height);
        itemNum.text = message.packages[0].Count.ToString();
        //生成价格
        PayPrice price = PayTools.GetPrice(message.priceId);

        currency.Refresh(price);
        // priceId 0 picks the claim wording for both button texts. Any other id picks the buy
        // wording.
        if (message.priceId == 0) {
            btnLabel.BindData ("立即领取", "立即领取");
        } else {
            btnLabel.BindData ("立即购买", "立即获取");
        }

        // First time only: shows the finger hint, clears the flag and dispatches a change event
        // with task id -1. This panel's own handler ignores that event unless its task id is -1.
        if(LTUIInterface.instance.UIIsTaskFirst == true){
            spFinger.SetActive(true);
            LTUIInterface.instance.UIIsTaskFirst = false;
            
            var gameEvent= new UITaskChangeEvent(-1);
            GameEventDispatcher.dispatcherEvent("UITaskChangeEvent", gameEvent);
            
        }else{
            spFinger.SetActive(false);
        }
    }
    
    public void OnBuyClick() {

        LogSender.SaveIntentPayInfo(PayReason.STORE, 1004, -1, -1, PayPos.StarGift2, "");
        
        UITaskManager.instance.BuyTask(message.taskId);
    }
    
    public void OnUITaskChange(object sender, GameEvent evt){
        UITaskChangeEvent curEvent = (UITaskChangeEvent)evt;
        // Closes only for the task this panel shows.
        if(curEvent.curTaskId == message.taskId){
            OnClose();
        }
    }


}
