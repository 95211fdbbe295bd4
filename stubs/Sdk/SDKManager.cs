// Stand-in for the platform SDK manager (SDKManager.instance.sdkInstance): counts the game-pause notices it gets.
public class SDKManager
{
    public static SDKManager instance = new SDKManager();
    public PlatformSdk sdkInstance = new PlatformSdk();

    public class PlatformSdk
    {
        public int pauseCount;

        public void OnGamePause()
        {
            pauseCount++;
            UnityEngine.Debug.Log("sdk: OnGamePause");
        }
    }
}
