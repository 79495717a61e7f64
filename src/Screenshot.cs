using UnityEngine;

public class Screenshot: MonoBehaviour
{
	private float shotTime;
		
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
		shotTime= Time.realtimeSinceStartup;
		//Automatically names the screenshot "Screenshot(number)" and adds ".png" at the end
		string screenName = "Screenshot №" + shotTime.ToString () + ".png";
		
		
		//Takes a screenshot at four times the current resolution
		Application.CaptureScreenshot (screenName, 4);
	}
}
