using UnityEngine;

public class TargetFrameRate : MonoBehaviour
{
	public int FPS = 60;

	void Start()
	{
		QualitySettings.vSyncCount = 0;  // VSync must be disabled
		Application.targetFrameRate = FPS;
	}

	// обновления FPS 
	void Update()
	{
		// Reapplied each frame so changes to FPS at runtime take effect.
		Application.targetFrameRate = FPS;
    }
}
