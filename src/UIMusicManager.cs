/*
 * Plays menu and UI sounds. OnEnable registers this component with MusicManager and takes
 * UIManager's AudioSource, which every Play overload uses, so it has to be enabled before any of
 * them is called. Menu music instead loops on this object's own audio source, and only while music
 * is on.
 */
using UnityEngine;

public class UIMusicManager : MonoBehaviour {

	public AudioClip MenuBGM;
    public string MenuBGMName;
    public AudioClip[] roles;
    public string[] rolesName;
    /*超人音效*/
    public AudioClip[] ultraManPackageSound;

    /*装备音效*/
    public AudioClip[] equipPackageSound;

    /*新手套装音效*/
    public AudioClip[] newPlayerPackageSound;
	
    private AudioSource UIAudio;
	void OnEnable ()
    {
        MusicManager.instance.uiMusic = this;
        UIAudio = UIManager.instance.audio;
	}

    public void PlayMenuBGM()
    {
        if (MusicManager.instance.IsMusicOn)
        {
            audio.clip = MenuBGM;
            audio.loop = true;
            audio.Play();
        }
    }

    public void PlayRoleSound(int roleId)
    {
        // Ids of 100 and above map back into the roles array, so 103 plays roles[3].
        if (roleId >= 100)
        {
            roleId -= 100;
        }
        Play(roles[roleId]);
    }

    public void Play(AudioClip audio)
    {
        UIAudio.PlayOneShot(audio);
    }

    public void Play(string audioName)
    {
        AudioClip clip = GetAudioClip(audioName);
        // A name with no matching clip under Resources/Audios gives a null clip from GetAudioClip.
        UIAudio.PlayOneShot(clip);
    }

    public AudioClip GetAudioClip(string audioName)
    {
        return Resources.Load("Audios/" + audioName) as AudioClip;
    }
}
