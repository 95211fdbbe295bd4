/*
 * Login result callbacks on a MonoBehaviour; success sets isLoginSuccess and, if the main UI
 * exists, marks login on LTUIInterface and hides the main UI's login button.
 */
using System;
using UnityEngine;

public class UIListenerSDKMessage : MonoBehaviour
{
    public bool isLoginSuccess = false;

    public void LoginQHSuccess()
    {
        isLoginSuccess = true;
        try
        {
            if (MainUI.instance != null)
            {
                LTUIInterface.instance.HasQihuLogin = true;
                MainUI.instance.HideqihuLoginBtn();
            }                 
        }
        catch (Exception)
        { 
           
        }
    }

    public void LoginQHFail()
    {
        isLoginSuccess = true;
        try
        {
              
        }
        catch (Exception)
        {

        }
    }
}
