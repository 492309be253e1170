/*
 * Draws the NavMeshAgent's current path with a LineRenderer it adds in Awake, and hides the line
 * whenever the agent has no path.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class PathView : MonoBehaviour
{
    private LineRenderer line;
	private NavMeshAgent agent;

	public Material lineMaterial;
    public float lineWidth = 0.1f;

	void Awake ()
	{
		line = gameObject.AddComponent<LineRenderer>();
		agent = GetComponent<NavMeshAgent> ();
	}
		
	// Use this for initialization
	void Start ()
	{
        line.startWidth = line.endWidth = lineWidth;
		line.material = lineMaterial;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (agent.hasPath)
        {
			line.enabled = true;
			GetPath ();
		} else {
			line.enabled = false;
		}
	}

	private void GetPath()
	{
		// Point 0 is the object's live position instead of the first corner, so the line starts at
		// the agent.
		line.SetPosition(0, transform.position);
		DrawPath(agent.path);
	}

	private void DrawPath(NavMeshPath path)
	{
        if (path.corners.Length < 2)
            return;
		
        // Three corners give three points: position 0 from the transform, and 1 and 2 from the
        // corners.
        line.numPositions = path.corners.Length;
        for (int i = 1; i < path.corners.Length; i++)
        {
            line.SetPosition(i, path.corners[i]);
        }
	}
}
