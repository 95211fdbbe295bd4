/*
 * Lets the player pick one of two difficulty values stored on LTUIInterface, then continues to
 * whatever opened the panel. Show records the opener and marks the choice as made. SetEasy writes
 * 2 and SetDifficult writes 1, and RefreshBac shows bac1 for 2 and bac2 for any other value.
 */
using UnityEngine;

public class DifficultyChoice : MonoBehaviour {
    public const string Name = "DifficultyChoicePanel";

    public GameObject bac1;
    public GameObject bac2;

    public OpenEggFrom from;
    public static DifficultyChoice instance;
    
    void Awake()
    {
        instance = this;
    }
    public static void Show(OpenEggFrom _from)
    {
        UIManager.instance.ShowPanel(Name);
        instance.from = _from;
        LTUIInterface.instance.HasChooseDifficult = true;
        instance.RefreshBac();
    }

    public void SetEasy()
    {
        LTUIInterface.instance.UIGameDifficulty = 2;
        RefreshBac();
    }

    public void SetDifficult()
    {
        LTUIInterface.instance.UIGameDifficulty = 1;
        RefreshBac();
    }

    public void RefreshBac()
    {
        if (LTUIInterface.instance.UIGameDifficulty == 2)
        {
            bac1.SetActive(true);
            bac2.SetActive(false);
        }
        else
        {
            bac1.SetActive(false);
            bac2.SetActive(true);
        }  
    }

    public void Close()
    {
        UIManager.instance.HidePanel(Name);
        // A Normal opener gets nothing more after the hide, Weapon enters the activity, and every
        // other source starts the game.
        if (from == OpenEggFrom.Normal)
        {
        }
        else if (from == OpenEggFrom.Weapon)
        {
            RolesUI.instance.EnterActivity();
        }
        else
        {
            RolesUI.instance.StartGame();
        }
    }
}
