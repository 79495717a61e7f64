/*
 * Plays short sound effects through two AudioSource components on one object. Egg taps and crashes
 * go to the first source, and boost, offer, task and prize sounds go to the second, so the two
 * groups can overlap. Every play method rereads the sounds setting from EncryptedPlayerPrefs and
 * returns silently unless it equals 1, which is also the default when nothing is saved.
 */
using UnityEngine;
public class AudioManager : MonoBehaviour
{
    public static readonly string SOUNDS_TAG = "sounds";

    public AudioClip eggClickNormal;
    public AudioClip eggClickBoost;
    public AudioClip eggCrashPiece;
    public AudioClip eggCrashFinal;

    public AudioClip startBoost;

    public AudioClip showVideoOffer;
    public AudioClip taskComplete;
    public AudioClip gotPrize;

    AudioSource _eggSource;
    AudioSource _eventSource;


    private static AudioManager _instance;

    public static AudioManager Instance
    {
        get
        {
            return _instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(_instance);
        }
        else
        {
            Destroy(this);
        }

        // Needs at least two AudioSource components; their order on the object decides which one
        // serves eggs and which serves events.
        AudioSource[] aSources = GetComponents<AudioSource>();
        _eggSource = aSources[0];
        _eventSource = aSources[1];

        _eggSource.loop = false;
        _eventSource.loop = false;

        _eggSource.volume = 1;
        _eventSource.volume = 1;
    }

    void Start()
    {

    }

    /// <summary>
    /// PlayOneShot lets repeated taps layer instead of cutting each other off.
    /// </summary>
    public void playClickNormal()
    {
        if (EncryptedPlayerPrefs.GetInt(SOUNDS_TAG, 1) != 1)
        {
            return;
        }
        _eggSource.PlayOneShot(eggClickNormal);
    }

    public void playClickBoost()
    {
        if (EncryptedPlayerPrefs.GetInt(SOUNDS_TAG, 1) != 1)
        {
            return;
        }
        _eggSource.PlayOneShot(eggClickBoost);
    }

    public void playCrashPiece()
    {
        if (EncryptedPlayerPrefs.GetInt(SOUNDS_TAG, 1) != 1)
        {
            return;
        }
        _eggSource.PlayOneShot(eggCrashPiece);
    }

    public void playCrashFinal()
    {
        if (EncryptedPlayerPrefs.GetInt(SOUNDS_TAG, 1) != 1)
        {
            return;
        }
        _eggSource.PlayOneShot(eggCrashFinal);
    }

    public void playStartBoost()
    {
        if (EncryptedPlayerPrefs.GetInt(SOUNDS_TAG, 1) != 1)
        {
            return;
        }
        _eventSource.PlayOneShot(startBoost);
    }

    public void playShowVideoOffer()
    {
        if (EncryptedPlayerPrefs.GetInt(SOUNDS_TAG, 1) != 1)
        {
            return;
        }
        _eventSource.PlayOneShot(showVideoOffer);
    }

    public void playTaskComplete()
    {
        if (EncryptedPlayerPrefs.GetInt(SOUNDS_TAG, 1) != 1)
        {
            return;
        }
        _eventSource.PlayOneShot(taskComplete);
    }

    public void playGotPrize()
    {
        if (EncryptedPlayerPrefs.GetInt(SOUNDS_TAG, 1) != 1)
        {
            return;
        }
        _eventSource.PlayOneShot(gotPrize);

    }
}
