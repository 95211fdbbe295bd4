using GameUtil;
using UnityEngine;

// text drawn as one sprite per character (spritePrefix + char), laid out left to right
public class UI_SpriteLabel : MonoBehaviour
{
    public string mText = "";
    public string spritePrefix = "num_";
    public int charWidth = 30;

    public void ShowContent(string text)
    {
        mText = text;
        CreateLabel();
    }

    public void CreateLabel()
    {
        transform.DeleteAllChild();
        for (int i = 0; i < mText.Length; i++)
        {
            GameObject c = new GameObject(i.ToString());
            c.transform.parent = transform;
            c.transform.localPosition = new Vector3(i * charWidth, 0, 0);
            c.AddComponent<UISprite>().spriteName = spritePrefix + mText[i];
        }
    }
}
