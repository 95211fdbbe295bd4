namespace GameData
{
    // the name PropGiftUI.cs/PropPackageUI.cs call; the statics are the global GameDataManager's
    public class GameDataManager : global::GameDataManager
    {
    }
}
