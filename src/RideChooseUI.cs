/*
 * Closing sends LookXiaoxinFromRide to the scene object named Start, hides RideChoosePanel and
 * reopens the roles screen with RolesUI.Show(-1, 0).
 */
using UnityEngine;

public class RideChooseUI : MonoBehaviour
{
	public GameObject buyBtn;
    public int rideID;
    void OnEnable() 
	{
        
	}

	public void OnClose()
	{
        GameObject.Find("Start").SendMessage("LookXiaoxinFromRide");
        UIManager.instance.HidePanel("RideChoosePanel", false);
        RolesUI.Show(-1, 0);
	}
    public void PreBtnClick()
    {

    }
	public void NextBtnClick()
	{
	}
	public void OnBuyClick()
	{
	}

    // 召唤坐骑
    public void CallRideClick()
    {

    }

	private void Rfresh()
	{
	}
}
