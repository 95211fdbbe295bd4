/*
 * Shows one upgradable property of a role as a row with its name and value, level, price and a
 * progress slider. Init stores the role and pay position, and RefreshPage reads the property
 * config. OnUpgrade spends the price item, advances the upgrade count and refreshes the row, or
 * starts a purchase whose success retries the upgrade. Update eases the slider toward sliderValue.
 * When the bar fills, it shakes the row, empties the bar and reloads the new level, unless the
 * property is at max level, where the bar stays full.
 */
using UnityEngine;

public class RolePropertyItem : MonoBehaviour {
	public int propertyId;

	private RolePropertyConfig roleProConf;
	private RoleProperty rolePro;

	public UILabel NameLabel;
	public UILabel levelLabel;

	public GameObject lockObject;
	public GameObject upgradeObject;
	
	public UISprite upgradeSprite;
	public UISlider upgradeSlider;

	public UISprite priceIcon;
	public UILabel priceLabel;

	Item priceItem;

	public UILabel unlockLabel;

	private bool isFirstIn = true;
	private float sliderValue = 0f;
	int roleId;

    PayPos pageId;

	void Update()
	{
        // A factor of deltaTime*6 closes about 10% of the gap per frame at 60 fps, so the bar
        // approaches its target without quite reaching it.
        upgradeSlider.value = Mathf.Lerp(upgradeSlider.value, sliderValue, Time.deltaTime * 6);
		// Uses 0.99 because the lerp never lands exactly on 1.
		if (upgradeSlider.value >= 0.99f){  
			if (roleProConf.GetPropertyLevel (rolePro.id) < roleProConf.MaxLvel) {
                
    				Vector3 position = this.transform.localPosition;
    				// Resets x to 0 before shaking, so repeated shakes do not leave the row
    				// offset.
    				this.transform.localPosition = new Vector3(0, position.y, position.z);
    				iTween.ShakePosition(gameObject, new Vector3(0.05f, 0, 0), 0.38f);
    				// The next target is the saved progress fraction, for example 2 of 5 upgrades
    				// gives 0.4, and the bar restarts from 0.
    				sliderValue = (float)roleProConf.GetUpgradeCount(rolePro.id) / rolePro.upgradeCount;
    				upgradeSlider.value = 0;
    				
    				rolePro = roleProConf.GetRoleProperty (propertyId, -1);
    				levelLabel.text = "" + rolePro.level;
			}else{
                sliderValue = 1;
                upgradeSlider.value = 1;
            }
		}
	}

    void OnEnable()
    {
        isFirstIn = true;
    }

    public void Init(int roleId, int propertyId, PayPos pageId)
    {
        this.roleId = roleId;
        this.pageId = pageId;
        RefreshPage();
    }


    /// <summary>
    /// Setting the target to 1 makes Update fill the bar and run the level-up step; the call is
    /// skipped while the row is inactive.
    /// </summary>
    public void ShowUpgradeAni()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
	    sliderValue = 1;
    }
	private void RefreshPage()
	{
        roleProConf = RolePropertyManager.instance.GetRoleProperty(roleId);
		rolePro = roleProConf.GetRoleProperty (propertyId, -1);
        RefreshLockItem();
		if (this.propertyId == 0) {
			// Property 0 shows its raw value and property 2 shows a whole percent. The others show
			// tenths of a percent: 0.0235 gives 23, which becomes 2.3%.
			NameLabel.text = rolePro.Name + ":" + rolePro.value;
		}else if(propertyId == 2) {
			NameLabel.text = rolePro.Name + ":" + (int)(rolePro.value*100) + "%";
		}else {
		    string value_string = "" + (int)(rolePro.value*1000);
		    value_string = value_string.Insert(value_string.Length-1, ".");
			NameLabel.text = rolePro.Name + ":" + value_string + "%";
		}

		levelLabel.text = "" + rolePro.level;
		priceItem = rolePro.GetPriceItem ();
		priceLabel.text = "" + priceItem.Count;
		priceIcon.spriteName = priceItem.spriteName;

		unlockLabel.text = "" + rolePro.unlockLevel;

        // Only the first refresh after enable sets the bar from saved progress; later refreshes
        // keep the target that OnUpgrade raised, so the bar animates.
        if (isFirstIn)
        {
            sliderValue = (float)roleProConf.GetUpgradeCount(rolePro.id) / rolePro.upgradeCount;

            isFirstIn = false;
        }
        else
        {
            if (roleProConf.GetPropertyLevel(rolePro.id) >= roleProConf.MaxLvel)
            {
                sliderValue = 1; ;
                upgradeSlider.value = 1;
            }
        }
	}

	void OnDisable()
	{
	}
    private int clickLimitCount = 0;
	public void OnUpgrade()
	{
        // The pay intent is logged before any check, so blocked attempts are logged too.
        LogSender.SaveIntentPayInfo(PayReason.UPGRADE_ROLE_PROPERTY, 1005 + propertyId, rolePro.level + 1, roleId, pageId, "");
        // A property cannot go past the role's level. At 30 a max-level tip is shown; otherwise
        // the player is sent to buy item 950 or to the XPStone screen when one is already held.
        if (rolePro.level >= roleProConf.GetRoleLevel())
        {
			if(rolePro.level >= 30)
			{
				UIManager.instance.showAlertTip ("人物已满级");	
			}
			else
			{
	            UIManager.instance.showAlertTip("属性已达到最高等级请升级人物");	
				Item xpstoneItem = ItemManager.instance.GetItem(950);
				if(xpstoneItem.Count <= 0)
	            {
				    UIManager.instance.ShowPanel("XPStoneBuyPanel", 900);            
	            }
				else{
		            XPStoneUI.Show(false);
	            }
			}
            return;
        }



        // With enough of the price item, fight value grows by the price count and the target rises
        // by one step, for example 0.2 when upgradeCount is 5.
        if (ItemManager.instance.GetItem(priceItem.itemId).Count >= priceItem.Count)
        {
            roleProConf.AddFightValue(priceItem.Count);
            sliderValue += 1f / rolePro.upgradeCount;

            roleProConf.AddUpgradeCount(1, rolePro.id);
            ItemManager.instance.UseItem(priceItem.itemId, priceItem.Count);

             if (roleProConf.GetPropertyLevel(rolePro.id) >= roleProConf.MaxLvel)
            {
                sliderValue = 1; ;
				upgradeSlider.value = 1;
            }

            RefreshPage();
        }
        else
        {
            // OnLackOfCurrency retries the upgrade only when the purchase succeeds.
            PaymentManager.instance.StartBuyItem(-1, priceItem.itemId, priceItem.Count, OnLackOfCurrency);
        }
    }

    public void OnLackOfCurrency(bool result, int cid, int num)
    {
        if (result)
        {
            OnUpgrade();
        }
    }

	void RefreshLockItem()
	{
		// The lock and upgrade objects are always shown in opposite states, locked while the
		// unlock level is above the role's level.
		bool isLock = rolePro.unlockLevel > roleProConf.GetRoleLevel();
		lockObject.SetActive (isLock);
        upgradeObject.SetActive(!isLock);
	}
}
