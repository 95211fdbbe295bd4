// Stand-in for the platform SDK manager (SDKManager.instance.sdkInstance): logs the game-pause notices it gets.
public class SDKManager
{
    public static SDKManager instance = new SDKManager();
    public PlatformSdk sdkInstance = new PlatformSdk();

    public class PlatformSdk
    {
        public void OnGamePause()
        {
            UnityEngine.Debug.Log("sdk: OnGamePause");
        }
    }
}
