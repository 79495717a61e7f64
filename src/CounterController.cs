/*
 * Shows the clicks left in its object's Text: Account's balance at Start, then each count passed
 * in, with a prize sound for rewards.
 */
using UnityEngine;
using UnityEngine.UI;

public class CounterController : MonoBehaviour
{
    private Text _text;

    void Awake()
    {
        _text = GetComponent<Text>();
    }

    void Start()
    {
        setCount(Account.Instance.getClickLeft(), false);
    }

    public void setCount(int count, bool reward)
    {
        _text.text = count.ToString();

        if (reward)
        {
            AudioManager.Instance.playGotPrize();
        }
    }
}
