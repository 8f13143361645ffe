/*
 * On F9, saves a screenshot under the first free screenshotN.png name, counting up from the last
 * number used.
 */
using UnityEngine;
public class TakeScreenshot : MonoBehaviour 
{
	private int screenshotCount = 0;
	void Update () {
		if (Input.GetKeyDown("f9"))
		{
			string path;
			// Names of existing files are skipped, so captures from earlier runs are not
			// overwritten.
			do
			{
				++screenshotCount;
				path="screenshot" + screenshotCount + ".png";
			}while(System.IO.File.Exists(path));
			
			ScreenCapture.CaptureScreenshot(path);
		}
	}
}
