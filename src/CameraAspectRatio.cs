using UnityEngine;

public class CameraAspectRatio : MonoBehaviour {

	private Camera cam = null;
	public int width = 1334; // определяем ширину, которая как минимум нам нужна
	public int height = 750; // определяем высоту, которая как минимум нам нужна
	
	private void Start () { // определяем камеру
		cam = GetComponent<Camera>();
	}
	
	/// <summary>
	/// Ratio of screen aspect to the 1334x750 reference. For example, 1024x768 gives 0.768 / 1.024,
	/// about 0.75, so the camera covers the bottom 75%.
	/// </summary>
	private void Update () {
		// определяем коэффициент изменения в сравнении с выбранным разрешением
		float widthF = (Screen.width * 10f) / (width * 10f);
		float heightF = (Screen.height * 10f) / (height * 10f);
		// изменяем размер окна камеры в зависимости от того, больше разрешение ширины или высоты
		cam.rect = new Rect(0, 0, 1, (widthF / heightF) + 0.001f);
	}
}
