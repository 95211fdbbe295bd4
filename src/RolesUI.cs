/*
 * Drives the role-selection panel. It shows one role at a time, with role ids starting at 100, and
 * the player cycles through them with buttons, the A/D keys or a horizontal swipe. ShowPage and
 * both cycling buttons go through SetChoiceRole, which loads the role's item and attributes,
 * refreshes every label and button area, and has the scene controller show the model. Item,
 * upgrade and task events are registered in Awake and removed in OnDestroy, and each re-runs part
 * of that refresh. Starting a game or the activity mode writes the chosen role and gear into the
 * game data before leaving.
 */
using UnityEngine;
using Union.UI;
using System.Collections.Generic;
using System;
using BRAREDORInterface = LTUIInterface;

public class RolesUI : MonoBehaviour
{
	public const string Name = "RolesPanel";
	
	/// <summary>
	/// Set in Awake and read by Show right after ShowPanel, so Show only works once this panel's
	/// Awake has run.
	/// </summary>
	public static RolesUI instance;
	/// <summary>
	/// Role id whose model the scene last loaded, which lets UpdateModel choose between a replay
	/// and a full swap. The activity paths set it to -1 so the next UpdateModel always reloads.
	/// </summary>
	int lastRoleId = 0;
	
	/// <summary>
	/// Role ids run from 100 to 100 + RolesNum - 1, and both cycling buttons wrap at these ends.
	/// </summary>
	int RolesNum;//数量
	public GameObject[] roles;
	
	public StartSceneCtrl sceneCtrl = null;
	public TweenPosition tPanel;
	public UIActivityEnter mActEnter;
	public static void Show(int roleId, int depth = 0)
	{
		UIManager.instance.ShowPanel(Name, depth);
		instance.ShowPage(roleId);
	}
	/// <summary>
	/// Each activation restarts the gift countdown from a full hour, re-evaluates the gift buttons
	/// and replays every tween in twers from its start.
	/// </summary>
	void OnEnable()
	{
		beginTime = DateTime.Now;
		RefreshGift();
		
		foreach (var o in twers)
		{
			o.ResetToBeginning(); o.PlayForward();
		}
	}

	public static void Hide(bool destroy = false)
	{
		UIManager.instance.HidePanel(Name, destroy);
	}

	/// <summary>
	/// Without a roleId entry the page opens on 100. If the entry fails to parse, TryParse leaves
	/// 0, which ShowPage turns into 100. isClick is set so the cycling buttons stay blocked until
	/// ResetClick.
	/// </summary>
	public void RefreshPage(Dictionary<string, string> param)
	{
		int roleId = 100;
		if (param.ContainsKey("roleId"))
		{
			int.TryParse(param["roleId"], out roleId);
		}
		isClick = true;
		ShowPage(roleId);
	}

	public RolesUIPayArea mRolesUIPayArea;
	public RolesButtonArea mButtonArea;
	public RolesBottomArea mBottomArea;
	public RolesTopArea mTopArea;

	public int curRoleId;
	private Item mRole;
	private RoleAttr roleAttr;
	
	/// <summary>
	/// Start position of the current swipe. Vector2.zero means no start has been recorded yet.
	/// </summary>
	Vector2 mouse = Vector2.zero;
	Vector2 mouseUp = Vector2.up;
	/// <summary>
	/// The dot product with mouseUp is the cosine against vertical. Keeping it within ±0.6 accepts
	/// only swipes more than about 53° from vertical.
	/// </summary>
	private float angleValue = 0.6f;
	/// <summary>
	/// Minimum horizontal travel, in pixels, before a swipe counts.
	/// </summary>
	private float length = 20f;
	/// <summary>
	/// Cleared after one swipe fires, so further movement is ignored until every finger lifts.
	/// </summary>
	private bool _active = true;
	
	bool startTouch = false;
	/// <summary>
	/// Set while another panel is on top, so the first frame back on top resets swipe tracking.
	/// </summary>
	bool lockPos = false;
	
	/// <summary>
	/// A negative roleId lets SelectRandomRole pick a role, and the selection is then read back. An
	/// id under 100 is treated as a zero-based index, so 3 becomes 103.
	/// </summary>
	void ShowPage(int roleId)
	{
		if (roleId < 0)
		{
			SelectRandomRole();
			curRoleId = BRAREDORInterface.instance.GetSelectedRoleId();
		}
		else
		{
			curRoleId = roleId;
		}
		if (curRoleId < 100) curRoleId+=100;
		
		// Looked up lazily from the Start object when it was not assigned in the inspector.
		if(sceneCtrl == null)
		{
			sceneCtrl = GameObject.Find("Start").GetComponent<StartSceneCtrl>();
		}
		sceneCtrl.SetMoveNext();
		
		SetChoiceRole(curRoleId);
		sceneCtrl.PlayPlayerChoice(curRoleId - 100, true);
		Flush();
		RefreshCurrency();
		ShowTask();
		UpdateEquipSprite(true);
		
		// The flag is set before the item check, so the reward panel is considered at most once,
		// whether or not item 102 is owned then.
		if(!BRAREDORInterface.instance.HasGaveRoleReward)
		{
			BRAREDORInterface.instance.HasGaveRoleReward = true;
			if(ItemManager.instance.GetItem((ItemID)102).Count >= 1)
				UIManager.instance.ShowPanel("RoleRewardGifPanel", 0);
		}
	}
	
	private void GiveBuyTailuoReward()
	{
		ItemManager.instance.AddItem(1300, 2);
		ItemManager.instance.AddItem(1301, 1);
		ItemManager.instance.AddItem(ItemID.Coin, 1680);
		UIManager.instance.showAlertTip("恭喜你获得\n定位炸弹x2\n全屏炸弹x1\n金币x1680");
	}
	
	/// <summary>
	/// Makes no choice on the ASTORE channel. Otherwise it chooses only when rand is above 0.2,
	/// about 80% of the time: role 100 if lastLevelIndex is 1, else 104 while item 104 is unowned,
	/// else the int overload Random.Range(0, 6), an index from 0 to 5 that ShowPage shifts up by
	/// 100.
	/// </summary>
	private void SelectRandomRole()
	{
		//IOS暂时运营要求要关闭
		if (GameDataManager.getCurrentChannel() == GameChannel.ASTORE)
			return;
		float randomRate = 0.2f;
		float rand = UnityEngine.Random.Range(0, 1f);
		if (rand > randomRate)
		{
			if (ModelLevelManager.instance.lastLevelIndex() == 1)
			{
				BRAREDORInterface.instance.SelectRole(100);
			}
			else if (ItemManager.instance.GetItem((ItemID)104).Count == 0)
				BRAREDORInterface.instance.SelectRole(104);
			else
				BRAREDORInterface.instance.SelectRole(UnityEngine.Random.Range(0, 6));
		}
	}
	
	/// <summary>
	/// OnDestroy removes these same three listeners, so the two lists must stay matched.
	/// </summary>
	void Awake()
	{
		instance = this;
		RolesNum = BRAREDORInterface.instance.GetRolesNum();

		GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgradeEvent);	
		GameEventDispatcher.addListener("ItemCountChangeEvent", OnRoleUnlockEvent);
		GameEventDispatcher.addListener("UITaskChangeEvent", OnUITaskChange);
	}
	public UnityEngine.GameObject autoManGif;
	public UnityEngine.GameObject equipGif;
	/// <summary>
	/// At most one gift button shows. The family one shows while not all roles are unlocked,
	/// otherwise the equip one shows while equipment is missing. With both complete, the countdown
	/// label is hidden as well.
	/// </summary>
	private void RefreshGift()
	{
		autoManGif.SetActive(false);
		equipGif.SetActive(false);
		if (!RoleManager.instance.IsAllRoleUnlock())
				autoManGif.SetActive(true);
		else
		{
			if(!EquipmentManager.instance.IsGetAllEquip())
				equipGif.SetActive(true);
			else
				timeLabel.gameObject.SetActive(false);
			
		}
	}
	
	public void ShowAutomFamily()
	{
		MusicManager.instance.PlayBtnClick();
		FightGiftUI.Show(EnterGifType.family);
		MusicManager.instance.PlayUltraManGif();
	}
	
	public void ShowEquipgif()
	{
		MusicManager.instance.PlayBtnClick();
		UIManager.instance.ShowPanel("EquipGiftPanel", 0);
		MusicManager.instance.PlayEquipGif();
	}
	
	void OnDestroy()
	{
		GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
		GameEventDispatcher.removeListener("ItemCountChangeEvent", OnRoleUnlockEvent);
		GameEventDispatcher.removeListener("UITaskChangeEvent", OnUITaskChange);
	}
	
	/// <summary>
	/// The countdown runs every frame, even while the panel is covered. Keys and touches are
	/// handled only when this panel is on top.
	/// </summary>
	void Update()
	{
        GifTimeCount();

        if (UIManager.instance.GetTopPanel() != this.gameObject)
        {
			lockPos = true;
            return;
		}
		if (Input.GetKeyDown(KeyCode.A))
		{
			PreBtnClick();
		}
		else if (Input.GetKeyDown(KeyCode.D))
		{
			NextBtnClick();
		}
		int touchCount = Input.touchCount;
		// No touch, or a pending lock, resets all swipe state for the next gesture.
		if (touchCount == 0 || lockPos)
		{
			mouse = Vector2.zero;
			_active = true;
			startTouch = false;
			lockPos = false;
		}
		else if (touchCount == 1 && _active)
		{
			Touch touch = Input.GetTouch(0);
			// A touch already under way when tracking reset is ignored until a new one begins.
			if (!startTouch)
			{
				if (touch.phase == TouchPhase.Began)
				{
					startTouch = true;
				}
				else
				{
					startTouch = false;
					return;
				}
			}
			// The first tracked frame only records the start. Later frames measure direction and
			// distance from it.
			if (mouse != Vector2.zero)
			{
				Vector2 pos = touch.position;
				float ag = Vector2.Dot(mouseUp, (pos - mouse).normalized);
				if (ag > -angleValue && ag < angleValue)
				{
					// For example, a start of (300,500) and a current position of (270,505) give a
					// normalized direction of about (-0.986,0.164). The dot is 0.164, inside ±0.6,
					// and the leftward travel is 30 ≥ 20, so NextBtnClick fires.
					if (mouse.x - pos.x >= length) //左边
					{
						NextBtnClick();
						_active = false;
					}
					else if (pos.x - mouse.x >= length)
					{
						PreBtnClick();
						_active = false;
					}
				}
			}
			else
			{
				mouse = touch.position; 
			}
		}
	}

	//小助手时间跳转

	public UITweener[] twers; 
	private DateTime beginTime;
	public UILabel timeLabel;
	/// <summary>
	/// Counts down one hour from beginTime, restarting when elapsed time is negative (the clock
	/// moved back) or over an hour. After 125,430 ms, 3,474,570 remain: min 57, sec 54, last field
	/// 57, which is hundredths, shown as "57:54:57".
	/// </summary>
	void GifTimeCount()
	{
		TimeSpan ts = DateTime.Now - beginTime;
		int timeTotal = (int)ts.TotalMilliseconds;
		if (timeTotal < 0 || timeTotal > 3600000)
		{
			beginTime = DateTime.Now;
			timeTotal = 0;
		}
		int remaining = 3600000 - timeTotal;
		int min = remaining / 60000;
		int sec = (remaining / 1000) % 60;
		int ms = (remaining % 1000) / 10;

		timeLabel.text = min.ToString("D2") + ":" + sec.ToString("D2") + ":"+ms.ToString("D2");
	}
	//新手引导
	public void ShowTask()
	{
		UITaskMessage msg = UITaskManager.instance.GetCurTaskMessage((ModelLevelManager.instance.getNextChanllegeLevel()-1));
		mTopArea.task.Refresh(msg);
	}
	
	public void OnUITaskChange(object sender, GameEvent evt)
	{
		ShowTask();
	}

	/// <summary>
	/// Buy shows for an unowned role, upgrade for an owned one. Below level 5, rlNums shows 5 -
	/// level, so level 2 shows "3". The number itself shows only for owned roles, and ASTORE hides
	/// rlNums in every case.
	/// </summary>
	void ShowBuyOrUpgradeButton()
	{
		bool exist = mRole.Count > 0;
		mButtonArea.buttonBuy.gameObject.SetActive(!exist);
		mButtonArea.buttonUpgrade.gameObject.SetActive(exist);
		int level = mRole.Level;
		if(level<5)
		{
			mButtonArea.labNums.text=(5-level).ToString();
			mButtonArea.rlNums.SetActive(true);
		}
		else
		{
			mButtonArea.rlNums.SetActive(false);
		}
		mButtonArea.labNums.gameObject.SetActive(exist&&level<5);
		if(GameDataManager.getCurrentChannel() == GameChannel.ASTORE)
			mButtonArea.rlNums.SetActive(false);
	}

	private void Flush()
	{
	}
	public void PlayRoleMusic()
	{
		MusicManager.instance.StopUIMusic();
		MusicManager.instance.PlayRoleSound(curRoleId);
	}
	
	/// <summary>
	/// isClick starts true and is cleared only by ResetClick, so each cycle blocks further ones
	/// until then. The last id wraps to 100: with RolesNum 6, 105 goes to 100.
	/// </summary>
	public void NextBtnClick()
	{
		if (isClick == true)
			return;
			
		isClick = true;
		MusicManager.instance.PlayBtnClick();
		sceneCtrl.SetMoveNext();

		if (curRoleId < RolesNum - 1 + 100)
			SetChoiceRole(curRoleId + 1);
		else 
			SetChoiceRole(100);
		
		sceneCtrl.PlayPlayerChoice(curRoleId - 100, true);
		
		UpdateEquipSprite(false);
	}
	
	/// <summary>
	/// The mirror of NextBtnClick: 100 wraps to 100 + RolesNum - 1. The equip sprite slides with
	/// isleft true here and false there.
	/// </summary>
	public void PreBtnClick()
	{
		if (isClick == true)
			return;
			
		isClick = true;
		MusicManager.instance.PlayBtnClick();
		sceneCtrl.SetMovePre();
		
		if (curRoleId > 100)
			SetChoiceRole(curRoleId - 1);
		else 
			SetChoiceRole(RolesNum - 1 + 100);
		
		sceneCtrl.PlayPlayerChoice(curRoleId - 100, false);
		
		UpdateEquipSprite(true);
	}
	
	//应用到界面
	void SetChoiceRole(int roleId)
	{
		curRoleId = roleId;
		mRole = ItemManager.instance.GetItem(roleId);
		roleAttr = RoleManager.instance.getRoleAttr(roleId);
		ResetTween();
		PlayRoleMusic();
		UpdateRoleAttr();
		UpdateModel();
	}
	
	void ResetTween()
	{
		tPanel.ResetToBeginning();
		tPanel.PlayForward();
	}
	
	public void ResetClick()
	{
		isClick = false;
	}
	
	void RefreshCurrency()
	{
		mTopArea.labCoin.text = ItemManager.instance.GetItem(ItemID.Coin).Count.ToString();
		mTopArea.labDiamond.text = ItemManager.instance.GetItem(ItemID.Diamond).Count.ToString();
	}
	
	/// <summary>
	/// An owned role hides the pay area and the luck button. For a locked role, the luck button is
	/// offered only on 101. The fragment row shows when a fragment id is set. The currency shown is
	/// the first positive price among coin, diamond and money. With none, a fragment-only price
	/// hides the currency row and label, and a price with no fragment is shown as free.
	/// </summary>
	void UpdatePayInfo()
	{
		if (mRole.Count > 0)
		{
			mButtonArea.luckButton.Close();
			mRolesUIPayArea.rlContent.SetActive(false);
			return;
		}
		else
		{
			RoleAttr attr = RoleManager.instance.getRoleAttr(mRole.itemId);
			mRolesUIPayArea.rlContent.SetActive(true);
			if (curRoleId == 101)
			{
				mButtonArea.luckButton.RefreshBtn(ShowLuck, 101);
			}
			else
			{
				mButtonArea.luckButton.Close();
			}
			PayConfigItem price = PayConfigManager.getPayConfig(attr.unlockPayConfigId);
			
			if (price != null)
			{
				mRolesUIPayArea.rlCurrency.SetActive(true);
				mRolesUIPayArea.labFragment.gameObject.SetActive(true);
				if (price.buyInFragmentId > 0)
				{
					mRolesUIPayArea.rlFragment.SetActive(true);
					Item fragment = ItemManager.instance.GetItem(price.buyInFragmentId);
					mRolesUIPayArea.spFragment.spriteName = fragment.spriteName;
					mRolesUIPayArea.labPriceInFragment.text = fragment.Count + "/" + price.priceInFragment;
				}
				else
				{
					mRolesUIPayArea.rlFragment.SetActive(false);
				}
				if (price.priceInCoin > 0)
				{
					mRolesUIPayArea.spCurrency.gameObject.SetActive(true);
					mRolesUIPayArea.spCurrency.spriteName = "xr_jinbitubiao";
					mRolesUIPayArea.labPrice.text = price.priceInCoin.ToString();
				}
				else if (price.priceInDiamond > 0)
				{
					mRolesUIPayArea.spCurrency.gameObject.SetActive(true);
					mRolesUIPayArea.spCurrency.spriteName = "xr_zuanshitubiao";
					mRolesUIPayArea.labPrice.text = price.priceInDiamond.ToString();
				}
				else if (price.priceInMoney > 0)
				{
					mRolesUIPayArea.spCurrency.gameObject.SetActive(false);
					mRolesUIPayArea.labPrice.text = price.priceInMoney + " 元";
				}
				else
				{	
					if (price.buyInFragmentId > 0)
					{
						mRolesUIPayArea.labFragment.gameObject.SetActive(false);
						mRolesUIPayArea.rlCurrency.SetActive(false);
					}
					else
					{
						mRolesUIPayArea.spCurrency.gameObject.SetActive(false);
						mRolesUIPayArea.labPrice.text = "免费购买";
					}
				}
			}
			else
			{
				Debug.Log("获取等级价格配置出错");
			}
		}
	}
	
	/// <summary>
	/// A positive luck result hides the pay content. Otherwise it is shown again.
	/// </summary>
	void ShowLuck(bool result)
	{
		mRolesUIPayArea.rlContent.SetActive(!result);
	}
	
	/// <summary>
	/// 刷新文本信息
	/// </summary>
	void UpdateLabels()
	{
		mTopArea.labTitle.text = mRole.name;
		mBottomArea.labSkill.text = roleAttr.skill;
		mBottomArea.labLevel.text = "LV." + mRole.Level;
		int q = mRole.Level >= 5 ? 1 : mRole.quality;
		mBottomArea.qualitySprite.spriteName = EquipmentManager.instance.GetQualitySpriteName(q);
		mBottomArea.qualitySprite.MakePixelPerfect();
		if (!(mRole.Count > 0 && mRole.Level > 1))
		{
			mBottomArea.labDesc.text = mRole.description;
		}

        string value = "";
        switch (mRole.Level)
        {
            case 1: value = roleAttr.attr1; break;
            case 2: value = roleAttr.attr2; break;
            case 3: value = roleAttr.attr3; break;
            case 4: value = roleAttr.attr4; break;
            case 5: value = roleAttr.attr5; break;
        }
        if (!value.Equals(""))
        {
            string[] str = value.Split(',');
            if (str[1].Length == 0)
            {
                mBottomArea.labDesc.text = str[0];
            }
            else
            {
                mBottomArea.labDesc.text = str[0];
            }
        }
    }
	
	/// <summary>
	/// Rebuilds every role-dependent area from mRole and roleAttr. UpdatePayInfo runs last, after
	/// the buy/upgrade buttons are set.
	/// </summary>
	void UpdateRoleAttr()
	{
		ShowTask();
		ShowBuyOrUpgradeButton();
		UpdateHearts();
		UpdateLabels();
		UpdateNodes();
		UpdatePayInfo();
	}
	/// <summary>
	/// Tween index pairs: the outgoing sprite uses 2 or 3, and the incoming one uses 3 - pre,
	/// giving 1 or 0.
	/// </summary>
	TweenPosition[] equipTps;
	TweenPosition[] newEquipTps;
	GameObject lastEquipSprite;
	/// <summary>
	/// The old sprite slides out with tween pre, 2 when isleft and 3 otherwise, and fades to alpha
	/// 0 over 0.3 s. A new sprite built from equipPrefab under equipBtn slides in. The outgoing
	/// object is destroyed only on the next call, so its tweens can finish. Both the sprite and the
	/// prefab need at least four TweenPosition components.
	/// </summary>
	public void UpdateEquipSprite(bool isleft)
	{
		int pre = isleft ? 2:3;
		if (equipTps == null)
		{
			equipTps = mBottomArea.equipSprite.GetComponents<TweenPosition>();
		}	
		if (lastEquipSprite != null)
		{
			Destroy(lastEquipSprite);
		}
		equipTps[pre].PlayForward();
		TweenAlpha.Begin(equipTps[0].gameObject,0.3f,0);
		GameObject go = NGUITools.AddChild(mBottomArea.equipBtn , mBottomArea.equipPrefab);		
		UISprite mSprite = go.GetComponent<UISprite>();
		mSprite.spriteName = EquipmentManager.instance.GetEquipSpriteByRole(curRoleId);
		mSprite.MakePixelPerfect();	
		
		newEquipTps = go.GetComponents<TweenPosition>();
		newEquipTps[3-pre].ResetToBeginning();
		newEquipTps[3-pre].PlayForward();
		lastEquipSprite = mBottomArea.equipSprite.gameObject;
		equipTps = newEquipTps;
		mBottomArea.equipSprite = mSprite;
	}
	
	//选择人物
	void UpdateModel()
	{
		if (curRoleId == lastRoleId)
		{
			sceneCtrl.PlaySingleSelect();
		}
		else
		{
			lastRoleId = curRoleId;
			if (sceneCtrl != null)
			{
				sceneCtrl.UpdateBoatAndRoles(curRoleId - 100);
			}
		}
	}

	void UpdateRoleModelArray()
	{
	}

	/// <summary>
	/// Lights the first level slots in both rows, so level 3 fills slots 0 to 2. hurts is indexed
	/// by lifes.Length, so it must be at least as long.
	/// </summary>
	void UpdateHearts()
	{
		int level = mRole.Level;
		for (int i = 0; i < mTopArea.lifes.Length; i++)
		{
			mTopArea.lifes[i].spriteName = i < level ? "gezi_lan" : "gezi_hei";
			mTopArea.lifes[i].MakePixelPerfect();
			mTopArea.hurts[i].spriteName = i < level ? "gezi_lan" : "gezi_hei";
			mTopArea.hurts[i].MakePixelPerfect();
		}
	}

	/// <summary>
	/// Node i stands for role 100 + i and shows as current, owned or unowned.
	/// </summary>
	void UpdateNodes()
	{
		for (int i = 0; i < mBottomArea.nodes.Length; i++)
		{
			if (i == mRole.itemId - 100)
				mBottomArea.nodes[i].spriteName = "xr_xuanzhongdian";
			else
			{
				if (ItemManager.instance.GetItem((ItemID)(i + 100)).Count > 0)
					mBottomArea.nodes[i].spriteName = "xr_yongyoudian";
				else
					mBottomArea.nodes[i].spriteName = "xr_weixuanzhongdian";
			}
		}
	}

	/// <summary>
	/// The purchase goes through the role's unlock pay config. The page refreshes when an
	/// ItemCountChangeEvent for this role reaches OnRoleUnlockEvent.
	/// </summary>
	void OnBuy()
	{
		startTouch = false;
		MusicManager.instance.PlayBtnClick();
		PayTools.BuyItem(
			mRole.itemId,  
			roleAttr.unlockPayConfigId, 
			1, PayPos.RolesUI_BuyMyself, null);
	}

	void OnUpgrade()
	{
		MusicManager.instance.PlayBtnClick();
		UpgradeUI.Show(mRole.itemId, EnterUpgradeUIReason.Normal, 500);
	}
	
	void OnClose()
	{
		GoMenu();
		MusicManager.instance.PlayBtnClick();
	}
	
	/// <summary>
	/// Commits the displayed role as selected before hiding the panel, then tells the scene
	/// controller to zoom out.
	/// </summary>
	void GoMenu()
	{
		MusicManager.instance.TurnVolumeOn();
		BRAREDORInterface.instance.SelectRole(mRole.itemId);
		MusicManager.instance.PauseBGM();
		MusicManager.instance.PlayMenuBGM();
		UIManager.instance.HidePanel(Name, false);
		sceneCtrl.SendMessage("ZoomOut");
	}
	
	/// <summary>
	/// Clears isSetRole only for the duration of the call, so the start paths use the saved role
	/// rather than the displayed one.
	/// </summary>
	public void StartGameDontChangeRole(EnterLockRoleRrom from = EnterLockRoleRrom.level)
	{
		isSetRole = false;
		if( from == EnterLockRoleRrom.level)
			StartGame();
		else
			EnterActivity();
		isSetRole = true;
	}
	
	bool isSetRole = true;
	/// <summary>
	/// Characters from index 10 of the clicked object's name must form an integer. It sets both the
	/// difficulty type and gameModel.
	/// </summary>
	public void OnStartGameClick(UnityEngine.Object ob)
	{
		int modelId = int.Parse(ob.name.Substring(10));
		GameDataManager.setVal(G_DataType.G_DifficultyType, modelId);
		GameDataManager.setVal(G_DataType.GameLevelDifficulty, BRAREDORInterface.instance.UIGameDifficulty);
		BRAREDORInterface.instance.gameModel = (GameModel)modelId;
		
		StartGame();
	}
	
	bool isClick = true;
	
	/// <summary>
	/// Requires lastLevelIndex of at least 5 and a chosen difficulty. An owned role enters
	/// directly. A locked role enters with the saved role (0 becomes 100) when isSetRole is false,
	/// otherwise it opens the lock view.
	/// </summary>
	public void EnterActivity()
	{
		MusicManager.instance.PlayBtnClick();
		if(ModelLevelManager.instance.lastLevelIndex() < 5)
			TipUI.Show("提示", "多人PK在通过第四关后开启", null);
		else
		{
			GameDataManager.setVal(G_DataType.GameLevelDifficulty, BRAREDORInterface.instance.UIGameDifficulty);
			GameDataManager.setVal(G_DataType.G_WeaponsType, UIWeaponManager.instance.GetCurWeaponId());
			GameDataManager.setVal(G_DataType.G_GearType, EquipmentManager.instance.GetCurrentEquipId());
			
			BRAREDORInterface.instance.gameModel = GameModel.活动;
			if (!BRAREDORInterface.instance.HasChooseDifficult)
				DifficultyChoice.Show(OpenEggFrom.TAO_TAO);
			else
			{
				if (mRole.Count > 0)
				{
					GameDataManager.setVal(G_DataType.G_RoleId, mRole.itemId);
					lastRoleId = -1;
					mActEnter.roleId = mRole.itemId;
					mActEnter.OnActivity();
				}
				else
				{
					
					if (!isSetRole)
					{
						int roleId = GameDataManager.getCurrentRoleId();
						if (roleId == 0) roleId = 100;
						lastRoleId = -1;
						mActEnter.roleId = roleId;
						mActEnter.OnActivity();
					}
					else LockRoleViewUI.Show(mRole.itemId, EnterLockRoleRrom.normal);
				}
			}
		}
	}
	
	/// <summary>
	/// Needs a chosen difficulty first. The role is written to the game data when it is owned or
	/// when isSetRole is false; in the latter case the saved role is used, with 0 becoming 100. A
	/// locked role with isSetRole true opens the lock view. The next screen depends on gameModel.
	/// </summary>
	public void StartGame()
	{
		MusicManager.instance.PlayBtnClick();
		if (!BRAREDORInterface.instance.HasChooseDifficult)
			DifficultyChoice.Show(OpenEggFrom.ZHONG_SH_UI);
		else
		{
			if (mRole.Count > 0 || isSetRole == false)
			{
				
				if (isSetRole)
					GameDataManager.setVal(G_DataType.G_RoleId, mRole.itemId);
				else
				{
					int roleId = GameDataManager.getCurrentRoleId();
					if (roleId == 0)
						GameDataManager.setVal(G_DataType.G_RoleId, 100);
					else
						GameDataManager.setVal(G_DataType.G_RoleId, roleId);
				}
				GameDataManager.setVal(G_DataType.G_PetType, PetManager.SharedPetManager().m_OnBoatPetId);
				GameDataManager.setVal(G_DataType.G_WeaponsType, UIWeaponManager.instance.GetCurWeaponId());
				GameDataManager.setVal(G_DataType.G_GearType, EquipmentManager.instance.GetCurrentEquipId());
				GameDataManager.setVal(G_DataType.G_HorseType, mRole.Level);
				GameDataManager.setVal(G_DataType.G_Sprite, mRole.Level);
				GameDataManager.setVal(G_DataType.GameLevelDifficulty, BRAREDORInterface.instance.UIGameDifficulty);
				BRAREDORInterface.instance.SelectRole(mRole.itemId);
				
				BRAREDORInterface.instance.IsTestPet = false;
				
				GameModel curModel = BRAREDORInterface.instance.gameModel;
				if (curModel == GameModel.NormalType)
				{
					// Pet panels are destroyed before the scene switch.
					if (UIManager.instance.GetPanel(PetAtlasUI.Name) != null)
					{
						UIManager.instance.HidePanel(PetAtlasUI.Name, true);
					}
					if (UIManager.instance.GetPanel("PetChoosePanel") != null)
					{
						UIManager.instance.HidePanel("PetChoosePanel", true);
					}
					BRAREDORInterface.instance.GotoGameScene();
				}
				else if (curModel == GameModel.LevelModel)
				{
					ModelLevel_Gamelevel.Show(false);
				}
				else if (curModel == GameModel.活动)
				{
					// With no opponent chosen, the start goes to the competition panel, where one is chosen.
					if (UIActivityManager.Instance.GetRankData(GameDataManager.getVali(G_DataType.VSPK_ENEMY_ID)) == null)
					{
						mActEnter.roleId = GameDataManager.getVali(G_DataType.G_RoleId);
						mActEnter.OnActivity();
					}
					else
						UIActivityVSPanel.Show();
				}
			}
			else
			{
				LockRoleViewUI.Show(mRole.itemId, EnterLockRoleRrom.level);
			}
		}
	}

	void SetInnerGameInfo()
	{

	}
	
	public void BuyGoodsInStore()
	{
		UIManager.instance.ShowPanel("StorePanel", 0);
	}

	//跳转骑乘选择
	public void OnRide()
	{
		GameObject start = GameObject.Find("Start");
		start.SendMessage("LookRide");
		BRAREDORInterface.instance.SelectRole(curRoleId);
		UIManager.instance.HidePanel(Name, false);
		UIManager.instance.ShowPanel("RideChoosePanel");
	}
	
	public void BackFromeRide()
	{
		GameObject start = GameObject.Find("Start");
		start.SendMessage("LookXiaoxinFromRide");
		UIManager.instance.HidePanel("RideChoosePanel");
		UIManager.instance.ShowPanel(Name);
	}

	/// <summary>
	/// Same pattern for pets: the camera is moved, the role committed, the pet panel shown and this
	/// panel hidden.
	/// </summary>
	public void LookOnPet()
	{
		GameObject start = GameObject.Find("Start");
		start.SendMessage("LookOnPet");
		BRAREDORInterface.instance.SelectRole(curRoleId);
		PetChooseUI.Show();
		UIManager.instance.HidePanel(Name, false);
	}

	public void BackFromPet()
	{
		GameObject start = GameObject.Find("Start");
		start.SendMessage("LookXiaoxinFromPet");
	}
		
	/// <summary>
	/// The cast assumes the event is an ItemUpgradeEvent. Only upgrades of the displayed role
	/// trigger a refresh.
	/// </summary>
	public void OnRoleUpgradeEvent(object sender, GameEvent evt)
	{
		ItemUpgradeEvent itemEvt = (ItemUpgradeEvent)evt;
		int itemId = (int)itemEvt.itemId;
		if (itemId == mRole.itemId)
		{
			UpdateRoleAttr();
			UpdateModel();
		}

	}
	
	
	/// <summary>
	/// Gift buttons refresh on every count change. After that only the first matching case applies:
	/// the displayed role, then currency, then any fragment, then any other role.
	/// </summary>
	public void OnRoleUnlockEvent(object sender, GameEvent evt)
	{
		ItemCountChangeEvent cntEvt = (ItemCountChangeEvent)evt;		
		ItemID itemId = cntEvt.itemId;
		Item item = ItemManager.instance.GetItem(itemId);
		RefreshGift();
		if ((int)itemId == mRole.itemId)
		{
			UpdateRoleAttr();
			UpdateModel();
			ShowTask();
			UIManager.instance.HidePanel("LockRoleAlertView", true);
		}
		else if (itemId == ItemID.Coin || itemId == ItemID.Diamond)
		{
			RefreshCurrency();
		}
		else if (item.tag == "fragment")
		{
			UpdatePayInfo();
		}
		else if (item.tag == "role") 
		{
			ShowTask();
		}
	}
	
	/// <summary>
	/// The equipment and weapon screens open on the items tied to the displayed role.
	/// </summary>
	public void OpenEquipmentUI()
	{
		MusicManager.instance.PlayBtnClick();
		EquipmentUI.Show(EquipmentManager.instance.GetEquipidByRole(curRoleId), 0, EquipmentUI.EnterEquipType.normal);
	}
	
	public void OpenWeaponUI()
	{
		MusicManager.instance.PlayBtnClick();
		WeaponUI.Show(UIWeaponManager.instance.GetWeaponIdByRole(curRoleId), EnterWeaponFrom.Normal);
	}
}
/// <summary>
/// Serializable so the inspector saves these references as nested fields of RolesUI.
/// </summary>
[System.Serializable]
public class RolesUIPayArea
{
	/// <summary>
	/// Hidden for an owned role or after a winning luck result.
	/// </summary>
	public GameObject rlContent;
	
	public GameObject rlFragment;//碎片显示区域
	
	public UILabel labPrice;//价格
	public UILabel labPriceInFragment;//以碎片购买的价格
	public UISprite spCurrency;//货币类型
	
	public UISprite spFragment;//碎片物体的精灵

	/// <summary>
	/// rlCurrency and labFragment are hidden when the price is fragments only.
	/// </summary>
	public GameObject rlCurrency;
	public UILabel labFragment;  //碎片文本
}
[System.Serializable]
public class RolesButtonArea
{
	public GameObject rlContent;
	
	public UIButton buttonBuy;//解锁购买
	public LuckButton luckButton;//解锁幸运儿
	public UIButton buttonUpgrade;//升级
	/// <summary>
	/// Holds the remaining-upgrades count. Hidden at level 5 or above and on ASTORE.
	/// </summary>
	public GameObject rlNums;
	public UILabel labNums;//还需多少次升级
	public UIButton buttonRide;//骑乘
	public UIButton buttonPet;//宠物
}
[System.Serializable]
public class RolesBottomArea
{
	public GameObject rlContent;
	
	public UILabel labSkill;
	public UILabel labDesc;//解锁描述
    public UIButton buttonStart;
	
	public UILabel labLevel;//等级
	public UISprite qualitySprite;//品质
	
	/// <summary>
	/// Index i corresponds to role 100 + i.
	/// </summary>
	public UISprite[] nodes;
	
	/// <summary>
	/// Replaced by a fresh instance on each UpdateEquipSprite call.
	/// </summary>
	public UISprite equipSprite;
	public GameObject equipPrefab;
	public GameObject equipBtn;
}
[System.Serializable]
public class RolesTopArea
{
	public GameObject rlContent;
	
	public UILabel labTitle;
	public UILabel labCoin;
	public UILabel labDiamond;
	/// <summary>
	/// Both arrays are indexed up to lifes.Length.
	/// </summary>
	public UISprite[] lifes;
	public UISprite[] hurts;
	public UI_TaskItem task;
}
