/*
 * Plays named clips for the game. Clip loads each name once from Resources/Audios and caches it;
 * short effects go through UIManager's AudioSource as one-shots, looping music through uiMusic's
 * AudioSource. A single MusicOn preference gates both. instance and uiMusic are not set here, so
 * uiMusic must be assigned before any music call.
 */
using System.Collections.Generic;
using UnityEngine;

// plays the game's named clips: effects through UIManager's AudioSource, music through UIMusicManager's
public class MusicManager
{
    public static MusicManager instance;
    public UIMusicManager uiMusic;

    /// <summary>
    /// Holds placeholders too, so a missing file is looked up in Resources only once.
    /// </summary>
    Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    public bool IsMusicOn
    {
        // Defaults to on when the key was never saved.
        get { return PlayerPrefs.GetInt("MusicOn", 1) == 1; }
        set { PlayerPrefs.SetInt("MusicOn", value ? 1 : 0); }
    }

    // the clip from Resources/Audios, else a blank placeholder of that name
    AudioClip Clip(string name)
    {
        AudioClip clip;
        if (!clips.TryGetValue(name, out clip))
        {
            clip = Resources.Load("Audios/" + name) as AudioClip;
            if (clip == null) clip = new AudioClip { name = name };
            clips[name] = clip;
        }
        return clip;
    }

    void Play(string name)
    {
        // The switch is read on every call, so turning it off silences later effects without
        // stopping ones already playing.
        if (IsMusicOn) UIManager.instance.audio.PlayOneShot(Clip(name));
    }

    void PlayMusic(string name)
    {
        AudioSource bgm = uiMusic.audio;
        // With music off the clip is still assigned and set to loop, only not started.
        bgm.clip = Clip(name);
        bgm.loop = true;
        if (IsMusicOn) bgm.Play();
    }

    public void PlayMenuBGM()
    {
        // A clip already assigned to MenuBGM is kept; the named clip is loaded only when none is.
        if (uiMusic.MenuBGM == null) uiMusic.MenuBGM = Clip("MenuBGM");
        uiMusic.PlayMenuBGM();
    }

    public void PlayBGM1() { PlayMusic("BGM1"); }
    public void StopBGM() { uiMusic.audio.Stop(); }
    /// <summary>
    /// Pause keeps the playback position; StopBGM resets it.
    /// </summary>
    public void PauseBGM() { uiMusic.audio.Pause(); }
    public void StopUIMusic() { UIManager.instance.audio.Stop(); }

    /// <summary>
    /// Raises both sources to full volume without changing the MusicOn preference.
    /// </summary>
    public void TurnVolumeOn()
    {
        uiMusic.audio.volume = 1f;
        UIManager.instance.audio.volume = 1f;
    }

    public void PlayBtnClick() { Play("BtnClick"); }
    public void PlayEquipOpen() { Play("EquipOpen"); }
    public void PlayEquipSelect(int index) { Play("EquipSelect" + index); }
    public void PlayEquipGif() { Play("EquipGif"); }
    public void PlaySkillGuid() { Play("SkillGuid"); }
    public void PlayShootGuid() { Play("ShootGuid"); }
    public void PlayMissileGuid() { Play("MissileGuid"); }
    public void PlaySuperBombGuid() { Play("SuperBombGuid"); }
    public void PlayNewPlayerGif() { Play("NewPlayerGif"); }
    public void PlayPropGif() { Play("PropGif"); }
    public void PlayUltraManGif() { Play("UltraManGif"); }
    public void PlayWin() { Play("Win"); }
    public void PlayFail() { Play("Fail"); }
    public void PlayStorySound(int id) { Play("Story" + id); }
    public void PlayStarReward(int index) { Play("StarReward" + index); }
    public void PlaySelectPet(int petId) { Play("SelectPet" + petId); }
    public void PlayDownloadPet() { Play("DownloadPet"); }
    public void PlayUpgradePet() { Play("UpgradePet"); }
    public void PlayHurt() { Play("Hurt"); }
    public void PlayPushJJB() { Play("PushJJB"); }
    public void PlayScrollUp() { Play("ScrollUp"); }
    public void PlayScrollDown() { Play("ScrollDown"); }
    /// <summary>
    /// Only the last two digits of the role id pick the clip, e.g. role 1203 plays Role3.
    /// </summary>
    public void PlayRoleSound(int roleId) { Play("Role" + roleId % 100); }
    public void PlayRoleSkill(int roleIndex) { Play("RoleSkill" + roleIndex); }
    public void PlayRoleUpgrade() { Play("RoleUpgrade"); }
    public void PlayUpgradeMax() { Play("UpgradeMax"); }
    public void PlayWeaponOpen() { Play("WeaponOpen"); }
    public void PlayUseMagnet() { Play("UseMagnet"); }
    public void PlayMissileBoom() { Play("MissileBoom"); }
    public void PlayUseBomb() { Play("UseBomb"); }
    public void PlayUseShield() { Play("UseShield"); }
    public void PlayPauseCount() { Play("PauseCount"); }
}
