using UnityEngine;

/// <summary>
/// Singleton kept across scene loads; game code plays every effect through instance.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;
    public AudioSource efxSource;
    public AudioSource musicSource;
    public AudioSource StepsSource;

    public AudioClip DoorOpen;
    public AudioClip DoorClose;
    public AudioClip Ressurect;
    public AudioClip DischargeText;
    public AudioClip DischargeBtns;
    public AudioClip Win;
    public AudioClip PickUp;
    public AudioClip Play;
    public AudioClip Recolor;
    public AudioClip StoryTeller;
    public AudioClip [] Steps;
    public float lowPitchRange = .6f;
    public float highPitchRange = 0.8f;
    private void Awake()
    {
        // The first manager to wake claims the static slot; any later copy destroys its own
        // object, so a scene may carry its own manager without doubling the sound.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {

    }

    /// <summary>
    /// Maps each enum value to its clip; a value without a case plays nothing.
    /// </summary>
    public void PlaySingle(AudioClipSfxEnum clip)
    {
        switch (clip)
        {
            case AudioClipSfxEnum.Play:
                efxSource.PlayOneShot(Play);
                break;
            case AudioClipSfxEnum.DoorOpen:
                // DoorOpen and StoryTeller are dropped while the effects source is still playing
                // anything, so repeated requests do not stack; the other effects always overlap
                // through PlayOneShot.
                if (!efxSource.isPlaying)
                {
                    efxSource.PlayOneShot(DoorOpen);
                }
                break;
            case AudioClipSfxEnum.DoorClose:
                efxSource.PlayOneShot(DoorClose);
                break;
            case AudioClipSfxEnum.Resurrect:
                efxSource.PlayOneShot(Ressurect);
                break;
            case AudioClipSfxEnum.StoryTeller:
                if (!efxSource.isPlaying)
                {
                    efxSource.PlayOneShot(StoryTeller);
                }
                break;
            case AudioClipSfxEnum.Recolor:
                efxSource.PlayOneShot(Recolor);
                break;
            case AudioClipSfxEnum.PickUp:
                efxSource.PlayOneShot(PickUp);
                break;
            case AudioClipSfxEnum.DischargeText:
                efxSource.PlayOneShot(DischargeText);
                break;
            case AudioClipSfxEnum.DischargeBtns:
                efxSource.PlayOneShot(DischargeBtns);
                break;
            case AudioClipSfxEnum.MazeSolved:
                efxSource.PlayOneShot(Win);
                break;
            // Steps go to StepsSource, so footsteps never hold up the isPlaying checks on
            // efxSource.
            case AudioClipSfxEnum.Steps:
                {
                    RandomizeSfx(Steps);
                }
                break;
        }



    }

    /// <summary>
    /// clips must not be empty; the index range is 0 to Length - 1, so an empty array throws.
    /// </summary>
    public void RandomizeSfx(params AudioClip[] clips)
    {

        //Generate a random number between 0 and the length of our array of clips passed in.
        int randomIndex = Random.Range(0, clips.Length);

        //Choose a random pitch to play back our clip at between our high and low pitch ranges.
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        //Set the clip of the steps source to the randomly chosen clip.
        StepsSource.clip = clips[randomIndex];

        //Set the pitch of the steps source to the randomly chosen pitch.
        StepsSource.pitch = randomPitch;

        //Play the clip.
        StepsSource.PlayOneShot(clips[randomIndex]);
    }
}
