/*
 * Drives a creature through its NavMeshAgent and its CreatureBehaviour animator. SetMoveTarget
 * sets Moving, waits until the animator reaches Walking, then hands the target to the agent. On
 * arrival, Update clears the animation flags and raises the static OnTargetReach. Separately,
 * Update turns the creature toward a point given to RotateTowards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(CreatureBehaviour))]
[RequireComponent(typeof(NavMeshAgent))]
public class Movement : MonoBehaviour
{
	private CreatureBehaviour behaviour;
    private NavMeshAgent agent;

	[HideInInspector]
	public bool moving;
	[HideInInspector]
	public bool rotating;

	public float movementSpeed = 1;

	public float runningMinSpeed = 1;

	public float acceleration = 0.4f;

	public float angularSpeed = 40.0f;

	private Vector3 rotationTarget;

	public delegate void TargetReached();
	/// <summary>
	/// The event is static, so its subscribers hear arrivals from every Movement instance.
	/// </summary>
	public static event TargetReached OnTargetReach;

	void Awake ()
	{
		behaviour = GetComponent<CreatureBehaviour> ();
		agent = GetComponent<NavMeshAgent> ();
		agent.speed = movementSpeed;
		agent.acceleration = acceleration;
		agent.angularSpeed = angularSpeed;
	}

	void Start()
	{
		
	}

	void Update ()
	{
		if (moving) 
		{
			// With stoppingDistance 0.5, Running stays true only while speed exceeds
			// runningMinSpeed and more than 1 unit of path remains.
			behaviour.animator.SetBool ("Running", agent.velocity.magnitude > runningMinSpeed && agent.remainingDistance > agent.stoppingDistance * 2);
			if (!agent.pathPending && agent.remainingDistance <= agent.stoppingDistance)
			{
				Stop ();
				moving = false;
				behaviour.animator.SetBool ("Moving", false);
				behaviour.animator.SetBool ("Running", false);
				if (OnTargetReach != null)
					OnTargetReach ();
			}
		}

		if (rotating) {
			Vector3 rotation = (rotationTarget - transform.position).normalized;
			Quaternion target = Quaternion.LookRotation (new Vector3 (rotation.x, 0, rotation.z));
			// The target ignores height, so only yaw changes; rotating stays set until MoveTo
			// clears it.
			transform.rotation = Quaternion.Slerp (transform.rotation, target, Time.deltaTime * 5.0f);
		}
	}

	public void SetMoveTarget (Vector3 targetPos)
	{
		behaviour.animator.SetBool ("Moving", true);
		StartCoroutine (WaitForCreatureState (targetPos));
	}

	IEnumerator WaitForCreatureState (Vector3 targetPos)
	{
		if (!moving) {
			while (!behaviour.animator.GetNextAnimatorStateInfo (0).IsName ("Walking") 
				&& !behaviour.animator.GetCurrentAnimatorStateInfo (0).IsName ("Walking")) {
				yield return null;
			}
		}
		MoveTo (targetPos);
	}

	private void MoveTo(Vector3 targetPos)
	{
		agent.SetDestination (targetPos);
		moving = true;
		rotating = false;
	}

    public void Stop()
    {
        agent.SetDestination(agent.transform.position);
    }

    public bool IsReachable(Vector3 sourcePos, Vector3 targetPos)
    {
        NavMeshHit hit;
        bool blocked = NavMesh.Raycast(sourcePos, targetPos, out hit, NavMesh.AllAreas);
        // The second test reads the agent's current path status, not a path between the two given
        // positions.
        return !blocked || agent.pathStatus != NavMeshPathStatus.PathPartial;
    }

	public void RotateTowards (Vector3 targetPos)
	{
		rotationTarget = targetPos;
		rotating = true;
	}
}
