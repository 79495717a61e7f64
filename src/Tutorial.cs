/*
 * Steps through three tutorial pages: Start shows the first, and each call to next advances state.
 * The first call shows page two, the second page three, and the third hides all pages and closes.
 * close enables the banner ad and deactivates the tutorial object, so skipping early brings up the
 * banner as well.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour
{
    public GameObject _tutor1;
    public GameObject _tutor2;
    public GameObject _tutor3;

    private int state;

    void Start () 
    {
        _tutor1.SetActive(true);
        _tutor2.SetActive(false);
        _tutor3.SetActive(false);

    }

    void Update () {
        
    }

    public void next()
    {
        state++;

        if(state == 1)
        {
            _tutor1.SetActive(false);
            _tutor2.SetActive(true);
            _tutor3.SetActive(false);
        }
        else if(state == 2)
        {
            _tutor1.SetActive(false);
            _tutor2.SetActive(false);
            _tutor3.SetActive(true);
        }
        else
        {
            _tutor1.SetActive(false);
            _tutor2.SetActive(false);
            _tutor3.SetActive(false);
            close();
        }
    }

    public void close()
    {
        AdsController.Instance.enableBannerAd();    

        gameObject.SetActive(false);
    }
}
