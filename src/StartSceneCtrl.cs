using UnityEngine;

// the first scene's "Start" object: makes the UI root, (re)starts the managers and turns the menu view
public class StartSceneCtrl : MonoBehaviour
{
    public enum View { Menu, Roles, Ride, Pet }

    public View view = View.Menu;
    public int moveDir;     // 1: the role row slides to the next role, -1: to the previous one
    public int roleIndex;   // role shown on the boat (id - 100)
    public int petId = -1;  // pet shown on the boat
    GameObject boatRole;
    GameObject pet;

    void Awake()
    {
        GameObject root = new GameObject("UIRoot");
        root.AddComponent<AudioSource>();
        root.AddComponent<UIManager>();
        InitManagers();
        root.AddComponent<UIMusicManager>();
    }

    void InitManagers()
    {
        GameEventDispatcher.Clear();
        ItemManager.instance = new ItemManager();
        MusicManager.instance = new MusicManager();
        // managers
        PetManager.instance = new PetManager();
        PetModelManager.instance = new PetModelManager();
        PetRewardManager.instance = new PetRewardManager();
        gameObject.AddComponent<AldeniaManager>();
        RankManager.instance = new RankManager();
        UIActivityManager.Instance = new UIActivityManager();
        EquipmentManager.instance = new EquipmentManager();
        UIWeaponManager.instance = new UIWeaponManager();
        RoleManager.instance = new RoleManager();
        RolePropertyManager.instance = new RolePropertyManager();
        UITaskManager.instance = new UITaskManager();
        PaymentManager.instance = new PaymentManager();
        LTUIInterface.instance = new LTUIInterface(new GameObject("GameRun").AddComponent<GameRunState>());
        JoymengManager.instance = new JoymengManager();
        ModelLevelManager.instance = new ModelLevelManager(new LevelModelInterface());
        ModelLevelCompleteManager.instance.Init();
        gameObject.AddComponent<StoryManager>().Initialize();
        VipManager.instance = new VipManager(new VipImp());
    }

    // the game opens on the main menu
    void Start()
    {
        UIManager.instance.ShowPanel(MainUI.Name);
    }

    void ZoomIn()
    {
        view = View.Roles;
        UIManager.instance.HidePanel(MainUI.Name);
        RolesUI.Show(-1, 0);
    }

    void BackZoomIn()
    {
        ZoomIn();
    }

    void ZoomOut()
    {
        view = View.Menu;
        UIManager.instance.HidePanel(RolesUI.Name, false);
        UIManager.instance.ShowPanel(MainUI.Name);
    }

    void LookRide()
    {
        view = View.Ride;
    }

    void LookXiaoxinFromRide()
    {
        view = View.Roles;
    }

    void LookOnPet()
    {
        view = View.Pet;
    }

    void LookXiaoxinFromPet()
    {
        view = View.Roles;
    }

    public void SetMoveNext()
    {
        moveDir = 1;
    }

    public void SetMovePre()
    {
        moveDir = -1;
    }

    // the chosen role comes in from the side the row moves to
    public void PlayPlayerChoice(int index, bool isNext)
    {
        roleIndex = index;
        moveDir = isNext ? 1 : -1;
        PlaySingleSelect();
    }

    public void PlaySingleSelect()
    {
        if (boatRole) boatRole.GetComponent<UIAnimatorControl>().PlaySelect(roleIndex, true, true);
    }

    // rebuilds the role model on the boat
    public void UpdateBoatAndRoles(int index)
    {
        if (boatRole) Destroy(boatRole);
        roleIndex = index;
        boatRole = RoleManager.instance.getRoleModel(100 + index);
        boatRole.transform.parent = transform;
        boatRole.AddComponent<UIAnimatorControl>();
        PlaySingleSelect();
    }

    // the pet model on the boat; a pet whose model is not loaded yet shows none
    public void CreatePet(int petId)
    {
        if (pet) Destroy(pet);
        this.petId = petId;
        GameObject model = PetModelManager.SharedPetModelManager().m_PetModels[petId];
        if (model == null) return;
        pet = Instantiate(model) as GameObject;
        pet.transform.parent = transform;
    }

    // back from a level: the level list over the role screen, focused on the level just played
    public void BackFromLevelScene()
    {
        view = View.Roles;
        ModelLevel_Gamelevel.Show(true);
    }
}
