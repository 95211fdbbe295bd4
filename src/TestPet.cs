/*
 * Runs a slow-motion skill hint. Enabling the panel shows a 10-second tip and the tap hint, and
 * Update then slows game time each frame until OnClose restores normal speed and hides the panel.
 */
using UnityEngine;

public class TestPet : MonoBehaviour
{
	public static TestPet instance;

    public static string Name = "TestPetPanel";
    public UILabel contentLabel;
    public GameObject textPanel;

    private Camera mainCamera;


    public GameObject clickTarget;

    public GameObject clickPanel;

    bool showTip = false;
    float showTipTime = 0;

    public void Show()
    {
        Debug.Log("Show");

        UIManager.instance.ShowPanel(Name,0);
    }

    void OnEnable()
    {
		instance = this;

        mainCamera = Camera.main;

        ShowTip("点击小手指，可以释放技能，穿越障碍！", 10f);

        ShowClick();

        isTimeSlow = true;
        
    }

    bool isTimeSlow = false;
    public bool IsTimeSlow {
        get {
            return isTimeSlow;
        }

        set {
            isTimeSlow = value;
        }
    }

    bool showClick = false;

    void Update()
    {

        // Time.deltaTime is itself scaled, so each decrease shrinks as the game slows, easing time
        // toward a stop rather than lowering it at a fixed rate.
        if(isTimeSlow && Time.timeScale > 0)
            Time.timeScale -= Time.deltaTime / 3f;

        if (showClick)
        {
            if (!clickPanel.activeSelf) clickPanel.SetActive(true);
        }

        if(showTip)
        {
            showTipTime -= Time.deltaTime;
            // Hides the text panel once the countdown set by ShowTip runs out.
            if(showTipTime < 0)
            {
                showTip = false;
                textPanel.SetActive(false);
            }
        }

    }

    public void OnClose()
    {
        // Stops the slowdown first so Update cannot lower timeScale again after it is reset to 1.
        isTimeSlow = false;
        Time.timeScale = 1;
        UIManager.instance.HidePanel(Name, false);
    }

  
    public void ShowClick()
    {
        showClick = true;
        textPanel.SetActive(true);
    }


    public void ShowTip(string tipString, float time)
    {
        textPanel.SetActive(true);
        showTip = true;
        contentLabel.text = tipString;
        showTipTime = time;
    }



}
