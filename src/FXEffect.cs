/*
 * Destroys its own game object timeToDestroy seconds after Start runs.
 */
using UnityEngine;

public class FXEffect : MonoBehaviour
{
    [SerializeField]
    private float timeToDestroy;

	void Start()
    {
        Destroy(gameObject, timeToDestroy);
	}
}
