/*
 * Empty component whose only effect is to require a GvrAudioSource on its object.
 */
using UnityEngine;

[RequireComponent(typeof(GvrAudioSource))]
public class MoviePlayer : MonoBehaviour
{
}
