/*
 * Shows gesture hints (swipe left, right, up or down, or tap) and a typed-out dialogue tip.
 * ShowWithDuration stores the duration and tap target. Show then hides every hint panel, turns on
 * the one for the gesture and records it in cur. While the tap hint is on, Update keeps it over
 * the tap target each frame. ShowTip splits its text on underscores and ShowContent types one
 * segment per run, while Update counts down the tip's lifetime and hides it.
 */
using UnityEngine;
using System.Collections;

public class TutorialUI : MonoBehaviour
{

    public GameObject textPanel;
    public GameObject leftPanel;
    public GameObject rightPanel;
    public GameObject clickPanel;
    public GameObject upPanel;
    public GameObject downPanel;

    public GameObject cur;
    
    public GameObject clickTarget;

    private float duration;

    public UILabel contentLabel;

    private Camera mainCamera;

    void OnEnable()
    {
        mainCamera = Camera.main;
        
        showClick = false;
        // Each enable starts with no hint visible and the tap tracking switched off.
        Hide();
    }

    private bool canTouch = false;

    private int type = 0;
    private int path = 0;

    public void SetData(int _type, int _path)
    {
        type = _type;
        path = _path;
    }

    public void ShowWithDuration(Gesture gesture = Gesture.Left,GameObject _clickTarget = null, float _duration = 2)
    {
        duration = _duration;
        clickTarget = _clickTarget;
        // Started by name, passing the gesture as the coroutine's argument.
        StartCoroutine("Show",gesture);
    }

    public IEnumerator Show(Gesture gesture)
    {

        Hide();
        switch(gesture)
        {
            case Gesture.Left:
            ShowLeft();
            break;
            case Gesture.Right:
            ShowRight();
            break;
            case Gesture.Click:
            ShowClick();
            break;
            case Gesture.Up:
            ShowUp();
            break;
            case Gesture.Down:
            ShowDown();
            break;
        }
        yield return new WaitForSeconds(duration);
    }

    public void ShowLeft()
    {
        cur = leftPanel;
        cur.SetActive(true);
    }

    public void ShowRight()
    {
        cur = rightPanel;
        cur.SetActive(true);
    }

    public void ShowUp()
    {
        MusicManager.instance.PlayScrollUp();
        cur = upPanel;
        cur.SetActive(true);
    }

    public void ShowDown()
    {
        MusicManager.instance.PlayScrollDown();
        cur = downPanel;
        cur.SetActive(true);
    }

    Vector3 clickPos;
    void Update()
    {
        if(showClick)
        {
            // The target's viewport position is copied into the anchor's relative offset every
            // frame, so the hand follows the target as it moves.
            clickPos = mainCamera.WorldToViewportPoint(clickTarget.transform.position);
            clickPanel.GetComponent<UIAnchor>().relativeOffset = new Vector2(clickPos.x, clickPos.y);
            if (!clickPanel.activeSelf) clickPanel.SetActive(true);
        }

        if(showTip)
        {
            showTipTime -= Time.deltaTime;
            if(showTipTime < 0)
            {
                showTip = false;
                textPanel.SetActive(false);
                Debug.Log("textPanel.SetActive(false);");
                // Touch is disabled again when the tip expires.
                canTouch = false;
            }
        }
    }

    bool showClick = false;
    public void ShowClick()
    {
        Debug.Log("showClick");

        cur = clickPanel;
        showClick = true;
        textPanel.SetActive(true);
    }

    public void Hide()
    {
        // showClick is cleared only when the tap hint was the last one shown, which stops Update
        // moving the click panel.
        if (cur == clickPanel) showClick = false;
        
        leftPanel.SetActive(false);
        rightPanel.SetActive(false);
        clickPanel.SetActive(false);
        upPanel.SetActive(false);
        downPanel.SetActive(false);
        textPanel.SetActive(false);
    }

    bool showTip = false;
    float showTipTime = 0;
    bool isBreak = false;
    int conIndex = 0;
    string[] talkContent;
    public void ShowTip(string tipString, float time)
    {
        showTip = true;
        
        // Segments are separated by '_'. For example, "A_B" gives two segments, and each
        // ShowContent run types only the next one.
        talkContent = tipString.Split('_');

        conIndex = 0;

        contentLabel.text = "";

        showTipTime = time;

        textPanel.SetActive(true);

        // Stopping any running typewriter first keeps two runs from appending to the label at
        // once.
        StopCoroutine("ShowContent");

        StartCoroutine("ShowContent");

    }

    IEnumerator ShowContent(){
        canTouch = false;
        // Does nothing once every segment has been typed, and canTouch then stays false.
        if (conIndex < talkContent.Length){
            char[] arr = talkContent[conIndex].ToCharArray();

            for (int i = 0; i < arr.Length; i++){
                //当处于打断状态
                if (isBreak){
                    
                    isBreak = false;
                    // An interrupt shows the whole segment at once and ends the typing loop.
                    contentLabel.text = talkContent[conIndex];
                    break;
                }

                contentLabel.text += arr[i];
                // WaitForSeconds counts scaled time, so multiplying by timeScale keeps about 0.05
                // real seconds per character. For example, at timeScale 0.5 it waits 0.025 scaled
                // seconds, which take 0.05 real seconds.
                yield return new WaitForSeconds(0.05f * Time.timeScale);
            }
              
            // The next run types the next segment. canTouch turns true once this one is fully
            // shown.
            conIndex++;
            canTouch = true;
        }
    }

}
