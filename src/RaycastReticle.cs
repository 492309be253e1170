using UnityEngine;

public class RaycastReticle : MonoBehaviour
{
    private Camera mainCamera;

    void Start()
    {
        mainCamera = Camera.main;
    }

    void Update()
    {
        // Right direct cast from the center of the screen
		RaycastHit hit;
		// On a miss the reticle stays at its last hit point.
		if (Physics.Raycast(mainCamera.transform.position, mainCamera.transform.forward, out hit))
        {
			this.transform.position = hit.point;     
        }
    }
}
