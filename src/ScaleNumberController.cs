/*
 * Shows a number on a TextMesh and moves its object to the given position, looking up the TextMesh
 * on first use.
 */
using UnityEngine;

public class ScaleNumberController : MonoBehaviour 
{
	private TextMesh textMesh;

	public void Reset (int currentScaleNumber, Vector3 startPos)
	{
		if (!textMesh)
		{
			textMesh = gameObject.GetComponent<TextMesh> ();
		}

		textMesh.text = currentScaleNumber.ToString ();
		
		gameObject.transform.position = startPos;
	}
}
