/*
 * Keeps one run's state as a MonoBehaviour: its phase, score, coins, kills, hearts, power-up
 * deadlines and the novice tutorial. StartRun resets everything and enters Cg when the tutorial is
 * pending, or Running otherwise; overCg moves to Running and starts the tutorial. Pause, Resume,
 * EndRun and Resurrect move between phases and set Time.timeScale to match. The run reports
 * through AddScore, CollectCoin, KillMonster, Hurt and ReachEnd, which mirror counters into
 * GameDataManager or dispatch events. Timers are absolute Time.time deadlines, so a check only
 * compares now with the stored end.
 */
using UnityEngine;

// The run's own state behind LTUIInterface.mInf (the 3D run scene is an engine scene and not part of these files).
public class GameRunState : MonoBehaviour
{
    /// <summary>
    /// None means outside a run; Cg is entered by StartRun while the tutorial is pending and left
    /// by overCg; Over follows the last heart or the level end until Resurrect or EndRun.
    /// </summary>
    public enum State { None, Cg, Running, Paused, Over }
    /// <summary>
    /// Points each kill adds on top of score in LTUIInterface.GetPlayerRunScoreWithAdd.
    /// </summary>
    public const int KillScore = 10;
    /// <summary>
    /// Seconds each timed effect lasts; SkillTime is multiplied by the skill's num.
    /// </summary>
    public const float MagnetTime = 10f, ShieldTime = 8f, RideTime = 5f, SkillTime = 3f;

    public State state = State.None;
    public int score, coins, killCount, life, maxLife, resurrectCount, weaponLevel, missiles, bombs;
    /// <summary>
    /// One counter for each electric part kind, indexed by pick id minus 7.
    /// </summary>
    public int[] electrics = new int[5];
    public bool doubleCoin, weaponCalled;
    public Vector3 missileTarget;
    /// <summary>
    /// The end fields are Time.time deadlines, where 0 means nothing is active; runTime grows only
    /// in Update while Running.
    /// </summary>
    float magnetEnd, shieldEnd, rideEnd, runTime;

    public bool IsGameRunState()
    {
        return state == State.Running;
    }

    public bool isTutorial()
    {
        // NOVICEPROCESS equal to 1 marks the tutorial as pending; NextTutorialStep sets it to 0
        // when the tutorial finishes.
        return GameDataManager.getVali(G_DataType.NOVICEPROCESS) == 1;
    }

    public void StartRun(int roleLevel)
    {
        // All counters, flags and timers restart at zero, and hearts start at roleLevel, so a
        // level 3 role gets 3 hearts.
        score = coins = killCount = resurrectCount = missiles = bombs = 0;
        electrics = new int[5];
        doubleCoin = weaponCalled = false;
        magnetEnd = shieldEnd = rideEnd = runTime = 0;
        maxLife = life = roleLevel;
        weaponLevel = EquipmentManager.instance.GetWeaponLevel();
        // The GameDataManager mirrors are zeroed as well, so they match the fresh counters.
        ItemDropMgr.boxCount = 0;
        GameDataManager.setVal(G_DataType.I_COLLECT_COIN, 0);
        GameDataManager.setVal(G_DataType.I_KILL_MONSTER, 0);
        // timeScale is reset because a pause (0) or the tutorial (0.3) may have left it lowered.
        Time.timeScale = 1;
        state = isTutorial() ? State.Cg : State.Running;
    }

    public void EndRun()
    {
        state = State.None;
        tutorialStep = -1;
        Time.timeScale = 1;
    }

    public bool Pause()
    {
        // Only a Running run pauses; false tells the caller nothing changed.
        if (state != State.Running)
            return false;
        state = State.Paused;
        // Update also skips while Paused, so runTime does not grow.
        Time.timeScale = 0;
        return true;
    }

    public void Resume()
    {
        // Resume is ignored unless the run is Paused, so it cannot restart a run that is over.
        if (state != State.Paused)
            return;
        state = State.Running;
        Time.timeScale = 1;
    }

    // The power-up starts now when the run is going and the same one is not still on; cd gets its time.
    public bool UseProp(PropType type, ref float cd)
    {
        if (!IsGameRunState())
            return false;
        float now = Time.time;
        switch (type)
        {
            case PropType.Magnet:
                // For example, a magnet taken at Time.time 12 sets magnetEnd to 22; a second
                // magnet before 22 is refused and cd keeps its value.
                if (now < magnetEnd) return false;
                cd = MagnetTime;
                magnetEnd = now + cd;
                return true;
            case PropType.Shield:
                if (now < shieldEnd) return false;
                cd = ShieldTime;
                shieldEnd = now + cd;
                return true;
            case PropType.StartRideShark:
                if (now < rideEnd) return false;
                cd = RideTime;
                rideEnd = now + cd;
                return true;
            // DoubleCoin has no timer: once on, it lasts the whole run, later uses are refused,
            // and cd is left untouched.
            case PropType.DoubleCoin:
                if (doubleCoin) return false;
                doubleCoin = true;
                return true;
        }
        // Any other prop type is refused.
        return false;
    }

    // Whole seconds the run has been going; paused time is not counted.
    public int GetRunSeconds()
    {
        // FloorToInt drops the fraction, so 12.9 seconds reports 12.
        return Mathf.FloorToInt(runTime);
    }

    /// <summary>
    /// Any state but None counts, so a shield that is still running through Pause or Over is
    /// reported.
    /// </summary>
    public bool IsShieldOn() { return state != State.None && Time.time < shieldEnd; }

    // The equipment skill (type 4) keeps the role safe for a moment; cd gets the equipment's cooldown.
    public bool UseSkill(int type, int num, ref float cd)
    {
        if (!IsGameRunState() || type != 4)
            return false;
        cd = EquipmentManager.instance.GetCurEquipCD();
        // Max keeps a longer shield that is already running; num 2 at time 10 gives an end of at
        // least 16.
        shieldEnd = Mathf.Max(shieldEnd, Time.time + SkillTime * num);
        return true;
    }

    public void UseMissile(Vector3 target)
    {
        missiles++;
        missileTarget = target;
    }

    public void UseSuperBomp()
    {
        bombs++;
    }

    public void UseSuperShield()
    {
        // Unlike UseSkill this replaces the deadline, so it can shorten a longer shield that is
        // already on.
        shieldEnd = Time.time + ShieldTime;
    }

    public void CallWeapon()
    {
        weaponCalled = true;
    }

    public void UpGradeWeapon(int level)
    {
        weaponLevel = level;
    }

    // Rebuilds the role after an upgrade: full life at the new level.
    public void createRoadAndRole(bool keepRun)
    {
        // Life comes from the current role's level through LTUIInterface, so
        // LTUIInterface.instance must be set.
        maxLife = life = LTUIInterface.instance.GetRoleLevel(GameDataManager.getCurrentRoleId());
        if (!keepRun)
            score = 0;
    }

    public void overCg()
    {
        // overCg works only from Cg, so a second call does nothing.
        if (state != State.Cg)
            return;
        UIManager.instance.HidePanel("SkipCGPanel", false);
        state = State.Running;
        StartTutorial();
    }

    // ---- what the run scene reports
    public void AddScore(int n)
    {
        score += n;
    }

    public void CollectCoin(int n)
    {
        coins += n;
        // GameDataManager receives the running total, not the increment.
        GameDataManager.setVal(G_DataType.I_COLLECT_COIN, coins);
        // The event fires after the total is stored, so listeners read the new value.
        GameEventDispatcher.dispatcherEvent(G_CollectionCoinEvent.EVENT_TYPE, new G_CollectionCoinEvent());
    }

    public void KillMonster(bool isShoot)
    {
        killCount++;
        GameDataManager.setVal(G_DataType.I_KILL_MONSTER, killCount);
        GameEventDispatcher.dispatcherEvent(KillMosterEvent.EVENT_TYPE, new KillMosterEvent(isShoot));
    }

    public void PickUpProp(int propId)
    {
        GameEventDispatcher.dispatcherEvent(PickUpPropEvent.EVENT_TYPE, new PickUpPropEvent(propId));
    }

    // Electric parts: pick ids 7..11 fill slots 0..4.
    public void PickUpElectric(int pickId)
    {
        // For example, pick id 9 increments slot 2.
        electrics[pickId - 7]++;
        GameRunUI.instance.PlayElectricAni(pickId);
    }

    // A hit breaks an active shield, otherwise costs a heart; the last heart ends the run.
    public void Hurt()
    {
        if (!IsGameRunState())
            return;
        // A shield absorbs the whole hit and is used up by setting its end to 0.
        if (IsShieldOn())
        {
            shieldEnd = 0;
            GameRunUI.instance.DestroyShield();
            return;
        }
        // The HUD receives the remaining hearts through OnPlayerHurt.
        life--;
        GameRunUI.instance.SendMessage("OnPlayerHurt", life);
        // Over stops Update and any further hurts; the resurrect panel opens 10 above the current
        // top panel.
        if (life <= 0)
        {
            state = State.Over;
            UIManager.instance.ShowPanel("ResurrectPanel", UIManager.instance.GetTopPanelZ() + 10);
            // A death in a timed level has not reached its end: no time, so no stars.
            if (LTUIInterface.instance.gameModel == GameModel.LevelModel)
                ModelLevelManager.instance.levelInterface.SetResurrectMessage(new ChallengeFailedResultMessage { targetPoint = ModelLevelManager.instance.getModelLevelGameMessage(true).IsTimeLimit ? 0 : score });
        }
    }

    // The run reached the level's end: level mode settles it with the run's seconds (timed levels) or its score.
    public void ReachEnd()
    {
        // Only a running level-mode run can finish this way; other game models ignore it.
        if (!IsGameRunState() || LTUIInterface.instance.gameModel != GameModel.LevelModel)
            return;
        state = State.Over;
        // A timed level finished at 45.7 seconds reports 45; an untimed level reports the score.
        ModelLevelManager.instance.levelInterface.GameFinish(ModelLevelManager.instance.getModelLevelGameMessage(true).IsTimeLimit ? GetRunSeconds() : score);
    }

    public void Resurrect(int roleLevel)
    {
        // resurrectCount is read by LTUIInterface to price the next revive; hearts refill to
        // roleLevel and any shield is cleared.
        resurrectCount++;
        maxLife = life = roleLevel;
        shieldEnd = 0;
        state = State.Running;
        Time.timeScale = 1;
    }

    // ---- novice tutorial: the asked sideways move (key A/D or a swipe) ends each step
    static readonly Gesture[] TutorialMoves = { Gesture.Left, Gesture.Right };
    /// <summary>
    /// One prompt for each entry of TutorialMoves, at the same index.
    /// </summary>
    static readonly string[] TutorialTexts = { "向左滑动，躲开前面的障碍", "向右滑动，躲开前面的障碍" };
    /// <summary>
    /// -1 while no step is waiting; otherwise the index into TutorialMoves.
    /// </summary>
    public int tutorialStep = -1;
    TutorialUI tutorial;
    /// <summary>
    /// The point where the current single touch began, used to measure a swipe.
    /// </summary>
    Vector2 touchStart;

    void StartTutorial()
    {
        // Nothing happens once NOVICEPROCESS is cleared, so the tutorial plays only until it has
        // been completed.
        if (!isTutorial())
            return;
        UIManager.instance.ShowPanel("TutorialPanel", 0);
        // The panel must exist after ShowPanel, because its TutorialUI shows the hints.
        tutorial = UIManager.instance.GetPanel("TutorialPanel").GetComponent<TutorialUI>();
        // Set to -1 so that NextTutorialStep advances to step 0.
        tutorialStep = -1;
        NextTutorialStep();
    }

    void NextTutorialStep()
    {
        tutorialStep++;
        // Past the last move the tutorial is finished: it is hidden, NOVICEPROCESS is set to 0 so
        // later runs skip it, and full speed returns.
        if (tutorialStep >= TutorialMoves.Length)
        {
            tutorialStep = -1;
            tutorial.Hide();
            UIManager.instance.HidePanel("TutorialPanel", false);
            GameDataManager.setVal(G_DataType.NOVICEPROCESS, 0);
            Time.timeScale = 1;
            return;
        }
        // Each step slows time to 0.3 while its gesture and prompt are shown.
        Time.timeScale = 0.3f;
        tutorial.ShowWithDuration(TutorialMoves[tutorialStep]);
        tutorial.ShowTip(TutorialTexts[tutorialStep], 3);
    }

    void Update()
    {
        // Paused, Cg and Over freeze both the run clock and the tutorial.
        if (state != State.Running)
            return;
        // deltaTime is scaled, so during the 0.3 tutorial slow-down runTime grows by only 0.3 per
        // real second.
        runTime += Time.deltaTime;
        // Only the asked direction advances the tutorial; a wrong move is ignored.
        if (tutorialStep >= 0 && ReadMove() == TutorialMoves[tutorialStep])
        {
            tutorial.Hide();
            NextTutorialStep();
        }
    }

    Gesture ReadMove()
    {
        // Keys are checked first, so A or D wins over a touch in the same frame.
        if (Input.GetKeyDown(KeyCode.A)) return Gesture.Left;
        if (Input.GetKeyDown(KeyCode.D)) return Gesture.Right;
        // No touch or several touches give no move.
        if (Input.touchCount != 1) return Gesture.None;
        Touch t = Input.GetTouch(0);
        // The Began frame only records the start; later frames report a move once the finger is 20
        // pixels or more away, so a start at x 100 and now x 75 gives Left.
        if (t.phase == TouchPhase.Began) touchStart = t.position;
        else if (t.position.x - touchStart.x <= -20) return Gesture.Left;
        else if (t.position.x - touchStart.x >= 20) return Gesture.Right;
        return Gesture.None;
    }
}
