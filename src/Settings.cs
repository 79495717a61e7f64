/*
 * Drives the settings panel: a sound toggle and a field holding the saved card number, both
 * persisted in encrypted prefs. Start shows the sound sprite and a masked form of the stored
 * value. save validates the field with WinAlert.IsEmail, stores it and masks it again. close puts
 * the masked text back before hiding the panel, dropping unsaved edits.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    public static readonly string EMAIL_TAG = "email";

    public Image sounds;
    public InputField inputText;
    public Sprite soundOn;
    public Sprite soundOff;
    public GameObject pnl;

    private string currentEmail;
        
    void OnEnable()
    {
    }

    void Start()
    {
        sounds.overrideSprite = (EncryptedPlayerPrefs.GetInt(AudioManager.SOUNDS_TAG, 1) == 1) ? soundOn : soundOff;
        currentEmail = EncryptedPlayerPrefs.GetString(EMAIL_TAG, string.Empty);
        inputText.text = HideCard(currentEmail);
    }

    public void close()
    {
        inputText.text = HideCard(currentEmail);

        gameObject.SetActive(false);
    }

    public void sound()
    {
        // state is the new setting: true when the stored value was anything but 1, so each call
        // flips the stored value between 1 and 0.
        var state = EncryptedPlayerPrefs.GetInt(AudioManager.SOUNDS_TAG, 1) != 1;
        EncryptedPlayerPrefs.SetInt(AudioManager.SOUNDS_TAG, state ? 1 : 0);
        sounds.overrideSprite = state ? soundOn : soundOff;
    }

    /// <summary>
    /// Builds a string three characters longer than the input: the first four characters, then a
    /// space and groups of four asterisks separated by spaces, then the last four. For a
    /// 16-character number 1234567890123456 this gives "1234 **** **** 3456". Inputs of length 0 to
    /// 2 return an empty string.
    /// </summary>
    string HideCard(string str)
    {
        if (str.Length > 2)
        {
            char[] strHidden = new char[str.Length + 3];

            int endIterator = 4;

            int middleIterator = 4;

            int startHidden = 4;
            int endHidden = strHidden.Length - 4;

            for (int i = 0; i < startHidden; i++)
            {
                strHidden[i] = str[i];
            }

            for (int i = startHidden; i < endHidden; i++)
            {
                if (middleIterator != 4)
                {
                    strHidden[i] = '*';
                    middleIterator++;
                }
                else
                {
                    middleIterator = 0;
                    strHidden[i] = ' ';
                }
            }

            for (int i = endHidden; i < strHidden.Length; i++)
            {
                strHidden[i] = str[str.Length - endIterator];
                endIterator--;
            }

            return new string(strHidden);
        }

        return string.Empty;
    }

    public void save()
    {
        // A specific test address entered in a debug build opens pnl; the entry is then still
        // checked as a normal value below.
        if (inputText.text == "superMegaTester@email" && Debug.isDebugBuild)
        {
            pnl.SetActive(true);
        }

        if(WinAlert.IsEmail(inputText.text))
        {
            currentEmail = inputText.text;
            EncryptedPlayerPrefs.SetString(EMAIL_TAG, currentEmail);
            inputText.text = HideCard(inputText.text);

            Toast.Instance.Show("Your card number saved");
        }
        else if(inputText.text != HideCard(currentEmail))
        {
            Toast.Instance.Show("Incorrect card number!");
        }
    }
}
