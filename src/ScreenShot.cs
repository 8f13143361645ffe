using UnityEngine;
using System.Collections;
public class ScreenShot : MonoBehaviour
{
    /// <summary>
    /// Per-instance counter starting at zero, so captures overwrite earlier files of the same
    /// number after a restart.
    /// </summary>
    int count = 0;
    void Update()
    {
        if (Input.GetKeyDown("k"))
        {
            StartCoroutine(ScreenshotEncode());
        }
    }
    /// <summary>
    /// ReadPixels must run after WaitForEndOfFrame, once the frame is fully rendered.
    /// </summary>
    IEnumerator ScreenshotEncode()
    {
        // wait for graphics to render
        yield return new WaitForEndOfFrame();
        // create a texture to pass to encoding
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        // put buffer into texture
        texture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
        texture.Apply();
        // split the process up--ReadPixels() and the GetPixels() call inside of the encoder are both pretty heavy
        yield return 0;
        byte[] bytes = texture.EncodeToPNG();
        // Writes one level above the data folder, e.g. testscreen-0.png, testscreen-1.png.
        System.IO.File.WriteAllBytes(Application.dataPath + "/../testscreen-" + count + ".png", bytes);
        count++;
        DestroyObject(texture);
    }


}
