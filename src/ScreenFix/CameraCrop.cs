using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraCrop : MonoBehaviour
{
	public Vector2 targetAspect = new Vector2(16, 9);
    private Camera _camera;

	// Use this for initialization
	void Start ()
	{
		_camera = GetComponent<Camera>();
		UpdateCrop();
	}

	/// <summary>
	/// Runs only from Start; call it again after a resolution change.
	/// </summary>
	public void UpdateCrop()
	{
		float windowAspect = (float)Screen.width / (float)Screen.height;
		float targetRatio = targetAspect.x / targetAspect.y;

		if (Mathf.Approximately(windowAspect, targetRatio)) {
			// If the aspect ratios are almost the same, no cropping necessary.
			_camera.rect = new Rect(0, 0, 1, 1);
			return;
		}
		
		if (windowAspect > targetRatio)
		{
			// Resize the camera viewport to the left and right, to cut off the sides of the view.
			float scale = targetRatio / windowAspect;
			// Example: a 21:9 window (2.33) with a 16:9 target (1.78) gives scale 0.76 and x 0.12
			// on each side.
			float x = (1.0f - scale) / 2.0f;
			_camera.rect = new Rect(x, 0, scale, 1);
		}
		else
		{
			// For the Y, use vertical padding - scale the height.
			float scale = windowAspect / targetRatio;
			// Example: a 4:3 window (1.33) gives scale 0.75, leaving 0.125 bars top and bottom.
			float y = (1.0f - scale) / 2.0f;
			_camera.rect = new Rect(0, y, 1, scale);
		}
	}
}
