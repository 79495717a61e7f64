using System;

/// <summary>
/// The clicks left on the egg, kept in EncryptedPlayerPrefs. A new account starts with
/// maxValue - magicNumber clicks left.
/// </summary>
public class Account
{
    public static readonly int maxValue = 1000000;
    public static readonly int magicNumber = 1000;

    private static readonly string TAG_CLICK_LEFT = "click_left";

    public static event Action<int> OnBalanceChange;

    private static Account _instance;

    public static Account Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Account();
            }
            return _instance;
        }
    }

    public int getClickLeft()
    {
        return EncryptedPlayerPrefs.GetInt(TAG_CLICK_LEFT, maxValue - magicNumber);
    }

    public int deductClick(int count)
    {
        int left = Math.Max(0, getClickLeft() - count);
        EncryptedPlayerPrefs.SetInt(TAG_CLICK_LEFT, left);

        if (OnBalanceChange != null)
        {
            OnBalanceChange(left);
        }
        return left;
    }
}
