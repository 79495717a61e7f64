using UnityEngine;

public class Screenshot: MonoBehaviour
{
	private float nameCount;
		
	void Start()
	{}
		
	void OnGUI()
	{
		// Releasing RightControl takes a screenshot.
		if(Input.GetKeyUp(KeyCode.RightControl))
		{
			Shot();

		}
	}
		
	public void Shot()
	{
		// Time since startup makes each file name differ between shots.
		nameCount= Time.realtimeSinceStartup;
		//Automatically names the screenshot "Screenshot(number)" and adds ".png" at the end
		string ScreenName = "Screenshot №" + nameCount.ToString () + ".png";
		
		
		//Takes a screenshot at four times the current resolution
		Application.CaptureScreenshot (ScreenName, 4);
	}
}
