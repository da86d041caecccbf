/*
 * Renders a camera into an off-screen texture and saves a frame of it as a JPG for sharing. Start
 * runs Init, which sends renderCamera's output into a RenderTexture of width by height.
 * MakeScreenshot copies that texture into screenShotTexture, after an optional delay.
 * SaveScreenshot encodes the copy to disk, so a capture has to finish before saving.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;

public class ScreenShotController : MonoBehaviour
{
    public Camera renderCamera;
    public GameObject[] enableOnStart;
    public string screenshootFileName = "screenshot.jpg";
    public float shotDelay = 0.55f;
    public int width = 600;
    public int height = 600;
    [Range(1,100)]
    public int JPGQuality = 80;

    private string pathName;
    private RenderTexture renderTexture;
    private Texture2D screenShotTexture;
    private MonoBehaviour mb;

    
    

    void Start()
    {
        Init();
        Hide();

        for (int i=0; i<enableOnStart.Length; i++)
        {
            enableOnStart[i].SetActive(true);
        }
    }


    void Show()
    {
    }


    void Hide()
    {
    }


    public string SaveScreenshot()
    {
        // The file name is the same on every call, so each save replaces the previous one.
        pathName = Path.Combine(Application.persistentDataPath, screenshootFileName);
        Debug.Log("save screenshot to : " + pathName);

        byte[] bytes = screenShotTexture.EncodeToJPG(JPGQuality);
        File.WriteAllBytes(pathName, bytes);

        return pathName;
    }


    void Init()
    {
        renderTexture = new RenderTexture(width, height, 24);
        renderTexture.generateMips = false;
        // From here on the camera draws into renderTexture instead of the screen.
        renderCamera.targetTexture = renderTexture;

        screenShotTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
    }




    public void MakeScreenshot()
    {
        Show();
        // A delay of about zero skips the WaitForSeconds step and captures at the end of the
        // current frame.
        if (Mathf.Approximately(shotDelay, 0f))
        {
            StartCoroutine(ScreenshotCoroutine());
        }
        else
        {
            StartCoroutine(DelayShot());
        }
    }

    IEnumerator DelayShot()
    {
        yield return new WaitForSeconds(shotDelay);
        StartCoroutine(ScreenshotCoroutine());
    }


    IEnumerator ScreenshotCoroutine()
    {
        // Waits until rendering of the frame is done, so renderTexture holds the finished image
        // before ReadPixels copies it from the active render texture.
        yield return new WaitForEndOfFrame();
        RenderTexture.active = renderTexture;
        screenShotTexture.ReadPixels(new Rect(0f, 0f, width, height), 0, 0, false);
        Hide();
    }


}
