/*
 * Hides UseGamePropsPanel every frame once Add_Distance_reduce_percent exceeds 80; the other
 * handlers do nothing.
 */
using UnityEngine;

public class UsePropUI:MonoBehaviour
{
    public GameObject rightPanel;

    void OnEnable()
    {

    }

    void Update()
    {
        if (GameDataManager.getValf(G_DataType.Add_Distance_reduce_percent) > 80f)
        {
            UIManager.instance.HidePanel("UseGamePropsPanel");
        }
    }

    public void OnBuyDoubleCoin()
    {
    }
}
