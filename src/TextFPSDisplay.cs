using UnityEngine;
using UnityEngine.UI ;


public class TextFPSDisplay : MonoBehaviour
{
	public Text text;
	public bool show = false;


	const int targetFPS = 60;

	// Update interval in seconds. Do not update too frequently.
	const float updateInterval = 0.5F;

	// Accumulated frames
	int framesCount = 0;

	// FPS accumulated from frames from last check
	float framesTime = 0;

		
	void Start ()
	{
		if ( text == null )
		{
			text = GetComponent<Text>();
		}
	}


	void Update()
	{
        // Show FPS and set font color accordingly
        if (Input.GetKeyDown(KeyCode.F))
        {
			this.show = !this.show;
        }

		framesCount++;
		// Unscaled time keeps the counter running while PauseManager sets timeScale to 0.
		framesTime += Time.unscaledDeltaTime;

		// Interval ended - update GUI text and start new interval
		if( framesTime > updateInterval )
		{
			if (text != null) {
				
				if (show) {
					// calculate FPS
					var fps = framesCount / framesTime;

					text.text = string.Format ("{0:F2} FPS", fps);
					// With a target of 60: above 55 is green, above 35 is yellow, anything else is
					// red.
					if (fps > targetFPS - 5)
						text.color = Color.green;
					else if (fps > (targetFPS / 2) + 5)
						text.color = Color.yellow;
					else
						text.color = Color.red;
				} else {
					// Frames are still counted while hidden, so the readout is current as soon as
					// it is shown.
					text.text = string.Empty;
				}	
			}

			framesCount = 0;
			framesTime = 0;
		}
	}
}
