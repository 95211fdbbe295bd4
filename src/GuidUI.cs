/*
 * Drives in-game tutorial prompts. ShowTextPanel pauses the game, records the tutorial type and
 * shows that type's overlay and typed message. EndTowerTutorial hides the overlay, resumes play
 * and resets the type to none. While the type is Shoot, Update checks every frame for the A or D
 * key or a sideways one-finger swipe, and either one ends the tutorial. Show picks an entry from
 * ShowMessage by a counter and, when showing, brings up the finger sprite and slows time to zero
 * with SlowTimeScale. ShowTip splits a message on underscores and starts ShowContent, which types
 * the first part one character at a time.
 */
using UnityEngine;
using System.Collections;

public class GuidUI : MonoBehaviour {

    public GameObject rlContent;
    public string[] ShowMessage;
	public UILabel labMsg;
	public string shootContent = "这里是射击引导信息";
	public string missileContent = "这里是导弹引导信息";
	public string upgradeContent = "这里是升级引导信息";
    public string bombContent = "这里是炸弹引导信息";

	public GameObject shootTu;
	public GameObject missileTu;
	public GameObject upgradeTu;
    public GameObject bombTu;

    public Rect missileRect;

	public GameObject blackBac;
	public UITutorialType tutorialType = UITutorialType.none;
	int countOfShowTime = 0;

	void OnGUI () {
		if (tutorialType == UITutorialType.missile) {
		}
	}

	void Update () {
		if (tutorialType == UITutorialType.Shoot) {
			SlideMonitor();
		}
	}

    Vector2 mouse = Vector2.zero;
    bool activeT = false;
    Vector2 mouseUp = Vector2.up;
    float angleValue = 0.6f;
    float length = 20;

	void SlideMonitor() {
        if (Input.GetKeyDown(KeyCode.A)) {
            EndTowerTutorial();
        }else if(Input.GetKeyDown(KeyCode.D)){
            EndTowerTutorial();
        }
        // With no finger down, the start point is cleared and detection is re-armed, and activeT
        // stays false after a swipe until the finger lifts, so one swipe ends the tutorial only
        // once.
        int touchCount = Input.touchCount;
        if (touchCount == 0)
        {
            mouse = Vector2.zero;
            activeT = true;
        }
        else if (touchCount == 1 && activeT)
        {
            Touch touch = Input.GetTouch(0);
            if (mouse != Vector2.zero)
            {
                Vector2 pos = touch.position;

                // The dot product with up is the cosine of the swipe's angle from vertical. With
                // angleValue 0.6, only swipes within about 37 degrees of horizontal count. For
                // example, a move of (30, 10) gives a dot of about 0.32, which passes.
                float dot = Vector2.Dot(mouseUp, (pos - mouse).normalized);

                if (dot > -angleValue && dot < angleValue)
                {
                    // A move of at least length (20) pixels either way along x ends the tutorial.
                    if (mouse.x - pos.x >= length)
                    {
 
                        EndTowerTutorial();
                        activeT = false;
                        return;
                    }else if(pos.x - mouse.x >= length){

                        EndTowerTutorial();
                        activeT = false;
                        return;
                    }
                }
            }
            else
            {
                mouse = touch.position;
            }
        }
	}
	

    public void InitShowCount()
    {
        this.countOfShowTime = 0;
    }

    public void InitHasGuid()
    {
    }

    public void Show(bool show)
    {

        this.gameObject.SetActive(true);
        // Once the counter has passed the end, the last message repeats. With 3 messages and a
        // count of 5, index 2 is shown.
        if (this.countOfShowTime >= this.ShowMessage.Length)
        {
            this.labMsg.text = this.ShowMessage[this.ShowMessage.Length - 1];
            this.ShowTip(this.ShowMessage[this.ShowMessage.Length - 1]);
        } 
        else
        {
            this.ShowTip(this.ShowMessage[this.countOfShowTime]);
        }
        // Hiding advances the counter, so the next Show uses the next message. It also stops the
        // time slowdown.
        if (!show)
        {
            this.countOfShowTime++;
            StopCoroutine("SlowTimeScale");
            spFinger.SetActive(false);
        }
        else
        {
            spFinger.SetActive(true);
            if (GameDataManager.getCurrentChannel() == GameChannel.WDJ)
            {
                spFinger.transform.localPosition = new Vector3(201, 547, 0);
            }
            MusicManager.instance.PlaySkillGuid();
        }
        this.rlContent.SetActive(show);
    
        if (show)
        {
            // Started by name because StopCoroutine with a string only stops coroutines that were
            // started with a string.
            StartCoroutine("SlowTimeScale");
        }
    }

    public GameObject spFinger;

    /// <summary>
    /// Cuts timeScale by 0.1 in steps until it reaches 0. Below 0.1 it snaps to 0, which ends the
    /// loop at once: a scaled wait at 0 would only end after play resumed, and then slow it again.
    /// </summary>
    IEnumerator SlowTimeScale()
    {
        while (Time.timeScale > 0)
        {
            Time.timeScale -= 0.1f;
            if (Time.timeScale < 0.1f)
                Time.timeScale = 0;
            else
                yield return new WaitForSeconds(0.1f);
        }
        yield return null;
    }

	/// <summary>
	/// Undoes ShowTextPanel: it hides the backdrop, resumes the game and hides only the current
	/// type's overlay, and for bomb it also clears IsTowerTutorial. Resetting the type to none
	/// stops Update from watching for swipes.
	/// </summary>
	public void EndTowerTutorial() {
		blackBac.SetActive (false);
		LTUIInterface.instance.ResumeGame ();

        switch (tutorialType)
        {
            case UITutorialType.Shoot:
                shootTu.SetActive(false);
                break;
            case UITutorialType.missile:
                missileTu.SetActive(false);
                break;
            case UITutorialType.bomb:
                bombTu.SetActive(false);
                LTUIInterface.instance.IsTowerTutorial = false;
                break;
            case UITutorialType.upgradeWeapon:
        		upgradeTu.SetActive(false);
        		break;
        };



        tutorialType = UITutorialType.none;
        GameRunUI.instance.ChangeButtonDepth();

        this.rlContent.SetActive(false);
    }

	/// <summary>
	/// Pauses first, then sets the type, so Update starts watching swipes at once for Shoot. Only
	/// missile and bomb show the dark backdrop. An unknown type still pauses the game and shows the
	/// content, but with no tip.
	/// </summary>
	public void ShowTextPanel (UITutorialType type) {

		LTUIInterface.instance.PauseGame ();
        tutorialType = type;
        GameRunUI.instance.ChangeButtonDepth();
        this.rlContent.SetActive(true);

		switch (type) {
		case UITutorialType.Shoot:
			ShowTip(shootContent);
			shootTu.SetActive(true);
            MusicManager.instance.PlayShootGuid();
			break;
		case UITutorialType.missile:
			blackBac.SetActive (true);
			ShowTip(missileContent);
			missileTu.SetActive(true);
            MusicManager.instance.PlayMissileGuid();
			break;
        case UITutorialType.bomb:

            blackBac.SetActive(true);
            ShowTip(bombContent);
            bombTu.SetActive(true);
            MusicManager.instance.PlaySuperBombGuid();
			break;
		case UITutorialType.upgradeWeapon:
			ShowTip(upgradeContent);
			upgradeTu.SetActive(true);
			break;
		default:
			break;

		}
	}
	

    string[] talkContent;
	int conIndex = 0;

	/// <summary>
	/// A string such as "Hi_there" becomes ["Hi", "there"]. The running ShowContent is stopped
	/// first so two typers don't append to the label at the same time.
	/// </summary>
	public void ShowTip(string tipString){
		talkContent = tipString.Split ('_');
		conIndex = 0;
		labMsg.text = "";

		iconTp.ResetToBeginning ();
		iconTp.PlayForward ();
		StopCoroutine ("ShowContent");
		StartCoroutine ("ShowContent");
	}
    public TweenPosition iconTp;

    bool isBreak = false;

	/// <summary>
	/// Types one part per run, then advances conIndex. Scaling the wait by timeScale keeps each
	/// character about 0.1 real seconds apart while time is slowed. If isBreak is set, the whole
	/// part appears at once and the flag is cleared.
	/// </summary>
	IEnumerator ShowContent () {

		if (conIndex < talkContent.Length) {
			char[] content = talkContent [conIndex].ToCharArray ();
			for (int i = 0; i < content.Length; i++) {
				if (isBreak) {
					isBreak = false;
					labMsg.text = talkContent[conIndex];
					break;
				}
				labMsg.text += content[i];
				yield return new WaitForSeconds (0.1f * Time.timeScale);
			}
			conIndex ++;
		}
	}
}
