/*
 * Pages through a story. Refresh resets to the first line of the first talk, and OnNext advances
 * the line and then the talk. ShowPage either draws the current line or, past the last talk, hides
 * the panel and runs the story callback. A null talk array ends the story at once.
 */
using UnityEngine;

// Pages through a story's talks (each talk's lines split by '#'), then hides and calls the story callback.
public class StoryPanel : MonoBehaviour
{
    public static StoryPanel instance;

    public UILabel nameLabel;
    public UISprite icon;
    public UILabel contentLabel;
    public Transform box;
    private StoryClass story;
    private int talk;
    private int line;

    void Awake()
    {
        instance = this;
    }

    public void Refresh(StoryClass sc)
    {
        story = sc;
        talk = 0;
        line = 0;
        ShowPage();
    }

    void ShowPage()
    {
        if (story.contentArry == null || talk >= story.contentArry.Length)
        {
            UIManager.instance.HidePanel("StoryPanel", false);
            StoryManager.instance.DoCallBack();
            return;
        }
        TalkContent t = story.contentArry[talk];
        nameLabel.text = t.RoleName;
        icon.spriteName = t.iconSprite;
        contentLabel.text = t.contentArr[line];
        box.localPosition = new Vector3(0, t.offset, 0);
        // A talk's sound plays only on its first line.
        if (line == 0) ModelLevelManager.instance.levelInterface.PlayStorySound(t.soundId);
    }

    public void OnNext()
    {
        line++;
        if (line >= story.contentArry[talk].contentArr.Length)
        {
            talk++;
            line = 0;
        }
        ShowPage();
    }
}
