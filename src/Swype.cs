/*
 * Slides a panel between two horizontal stops, pnlMid and pnlLeft, in response to drag or button
 * input. It keeps two page indicator objects and two arrow buttons in step with the panel. The
 * left and right flags say which way the next move may go: BtnSwitch sets them after each move, so
 * after reaching the left stop only a move right is allowed, and the reverse. Movement runs in
 * coroutines that shift the panel a fixed distance each frame until its anchored x reaches a stop,
 * and they share the moving flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Swype : MonoBehaviour 
{
	public GameObject pnl;
	public GameObject img;
	private Vector2 startPos;
	private Vector2 endPos;
	private Vector2 result;
	private Vector2 pnlMid;
	private Vector2 pnlRight;
	private Vector2 pnlLeft;
	private RectTransform pnlRect;
	private RectTransform imgRect;

	public GameObject round1;
	public GameObject round2;


	public GameObject buttonLeft;
	public GameObject buttonRight;

	private bool left;
	private bool right;

	public Animator parentAnimator;

	private bool moving = true;

	void Start () 
	{
		pnlRect = pnl.GetComponent<RectTransform>();
		imgRect = img.GetComponent<RectTransform>();

		pnlMid = pnlRect.anchoredPosition;
		pnlRight = new Vector2(pnlMid.x + pnlRect.rect.x / 1.5f, pnl.transform.position.y);
		// The left stop lies four image widths left of the start: with an image 200 units wide, it
		// is 800 units left of pnlMid.
		pnlLeft = new Vector2(pnlRect.anchoredPosition.x - imgRect.rect.width*4, pnl.transform.position.y);

		startPos = pnl.transform.position;

		// The panel starts at the middle stop, so the first allowed move is to the left.
		BtnSwitch("right");
	}

	void Update () 
	{
	}

	public void FirstCklick()
	{
		startPos = Input.mousePosition;
	}

	public void LastCklick()
	{
		endPos = pnl.transform.position;
		result = new Vector2 (pnlRect.anchoredPosition.x + imgRect.rect.width, pnl.transform.position.y);
		moving = true;
		Clkc ();
	}

	public void Clkc()
	{
		StartCoroutine (OnClck());
	}

	public IEnumerator OnClck()
	{
		// A left move needs the parent ScrollRect's horizontalNormalizedPosition to be at least
		// 0.1, and a right move needs it to be at most 0.9; otherwise the coroutine ends without
		// moving.
		if (left && parentAnimator.gameObject.GetComponent<ScrollRect>().horizontalNormalizedPosition >= 0.1f) 
		{
			while (moving) 
			{
				yield return new WaitForEndOfFrame ();
				// Each end-of-frame step moves the panel 10 world units. When the panel reaches
				// the stop, its anchored x is set exactly to the stop.
				pnl.transform.position = new Vector2 (pnl.transform.position.x + Vector2.left.x * 10, pnl.transform.position.y);
				if (pnlRect.anchoredPosition.x <= pnlLeft.x) 
				{
					moving = false;
					pnlRect.anchoredPosition = new Vector2(pnlLeft.x, pnlRect.anchoredPosition.y);
				}
			}
			BtnSwitch ("left");
		}
		else 
			if (right && parentAnimator.gameObject.GetComponent<ScrollRect>().horizontalNormalizedPosition <= 0.9f) 
			{
				while (moving) 
				{
					yield return new WaitForEndOfFrame ();
					pnl.transform.position = new Vector2 (pnl.transform.position.x + Vector2.right.x * 10, pnl.transform.position.y);
					if (pnlRect.anchoredPosition.x >= pnlMid.x) 
					{
						moving = false;
						pnlRect.anchoredPosition = new Vector2(pnlMid.x, pnlRect.anchoredPosition.y);
					}
				}
				BtnSwitch ("right");
			}
		yield return null;
	}

	void BtnSwitch(string side)
	{
		switch (side) 
		{
			case "left" :
				round1.SetActive (false);
				round2.SetActive (true);

				buttonLeft.GetComponent<Button> ().enabled = true;
				buttonRight.GetComponent<Button> ().enabled = false;

				buttonLeft.GetComponent<Image> ().enabled = true;
				buttonRight.GetComponent<Image> ().enabled = false;

				left = false;
				right = true;

				break;

			case "right" :
				round2.SetActive (false);
				round1.SetActive (true);

				buttonRight.GetComponent<Button> ().enabled = true;
				buttonLeft.GetComponent<Button> ().enabled = false;

				buttonRight.GetComponent<Image> ().enabled = true;
				buttonLeft.GetComponent<Image> ().enabled = false;

				left = true;
				right = false;

				break;
		}
	}

	public IEnumerator LeftButton()
	{
		moving = true;
		while (moving) 
		{
			yield return new WaitForEndOfFrame ();
			// Button moves step 8 units per frame and stop on the first frame at or past pnlMid.
			pnl.transform.position = new Vector2 (pnl.transform.position.x + Vector2.right.x * 8, pnl.transform.position.y);
			if (pnlRect.anchoredPosition.x >= pnlMid.x) 
			{
				moving = false;
			}
		}
		BtnSwitch ("right");
	}

	public IEnumerator RightButton()
	{
		moving = true;
		while (moving) 
		{
			yield return new WaitForEndOfFrame ();
			// The right button moves the panel left, toward pnlLeft, and afterwards allows only a
			// move right.
			pnl.transform.position = new Vector2 (pnl.transform.position.x + Vector2.left.x * 8, pnl.transform.position.y);
			if (pnlRect.anchoredPosition.x <= pnlLeft.x) 
			{
				moving = false;
			}
		}
		BtnSwitch ("left");
	}

	public void BtnPresed(string side)
	{
		// Takes "right" or "left" from the UI; any other string does nothing.
		switch (side) 
		{
			case "right" :
				StartCoroutine (RightButton ());
				break;

			case "left" :
				StartCoroutine (LeftButton ());
				break;
		}
	}
}
