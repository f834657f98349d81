/*
 * Adjusts the attached camera once at start so a chosen virtual aspect ratio fits the screen.
 * Orthographic cameras change their size, perspective cameras change their vertical field of view,
 * and stretch mode overrides the camera aspect.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FitViewport : MonoBehaviour
{
	[SerializeField] private float virtualAspectRatio;
	[SerializeField] private ScaleMode scaleMode;

	void Start()
	{
		float currAspectRatio = ((float)Screen.width) / ((float)Screen.height);

		if (camera.isOrthoGraphic)
		{
			switch (scaleMode)
			{
				case ScaleMode.ScaleAndCrop:
					// When the screen is wider than the virtual ratio, the camera shows less
					// height; for example, virtual 1.5 on a 2.0 screen gives size times 0.75.
					if (virtualAspectRatio < currAspectRatio)
						camera.orthographicSize *= (virtualAspectRatio / currAspectRatio);
					break;

				case ScaleMode.ScaleToFit:
					if (virtualAspectRatio > currAspectRatio)
						camera.orthographicSize *= (virtualAspectRatio / currAspectRatio);
					break;

				case ScaleMode.StretchToFill:
					camera.aspect = this.virtualAspectRatio;
					break;
			}
		}

		else
		{
			switch (scaleMode)
			{
				case ScaleMode.ScaleAndCrop:
					// The ratio scales the tangent of the half angle, because visible height
					// follows that tangent, not the angle itself.
					if (virtualAspectRatio < currAspectRatio)
						camera.fieldOfView = 2f * Mathf.Atan(Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad) * (virtualAspectRatio / currAspectRatio)) * Mathf.Rad2Deg;
					break;

				case ScaleMode.ScaleToFit:
					if (virtualAspectRatio > currAspectRatio)
						camera.fieldOfView = 2f * Mathf.Atan(Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad) * (virtualAspectRatio / currAspectRatio)) * Mathf.Rad2Deg;
					break;

				case ScaleMode.StretchToFill:
					camera.aspect = this.virtualAspectRatio;
					break;
			}
		}
	}
}
