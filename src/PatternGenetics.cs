/*
 * Breeds creature skin patterns as integers. Start seeds both lists with initialPattern for four
 * creatures. Each NewGeneration call copies the last generation into the parent list, derives a
 * child per parent with GetRandomChildPattern, and writes it to the matching creature's first
 * material as the float _NumberPattern.
 */
using System.Collections.Generic;
using UnityEngine;

public class PatternGenetics : MonoBehaviour
{
    public GameObject[] creatures;
	public int initialPattern;
	public List<int> parentGenerationColors;
	public List<int> lastGenerationColors;
    public int numberOfPatterns = 4;
    public float generationDeviation = 0.4f;
    private int numberOfCreatures = 4;

	// Use this for initialization
	void Start ()
	{
        // creatures must hold at least four entries, one per list index.
        for (int i = 0; i < numberOfCreatures; i++)
        {
            parentGenerationColors.Add(initialPattern);
            lastGenerationColors.Add(initialPattern);
            creatures[i].GetComponent<SkinnedMeshRenderer>().materials[0].SetFloat("_NumberPattern", initialPattern);
        }
	}

	public void NewGeneration()
	{
		Debug.Log ("Pattern new generation");
		parentGenerationColors.Clear ();
		for(int i = 0; i < lastGenerationColors.Count; i++)
		{
			parentGenerationColors.Add (lastGenerationColors[i]);
		}
		lastGenerationColors.Clear ();

        for (int i = 0; i < parentGenerationColors.Count; i++)
        {
            lastGenerationColors.Add(GetRandomChildPattern(parentGenerationColors[i]));
            creatures[i].GetComponent<SkinnedMeshRenderer>().materials[0].SetFloat("_NumberPattern", lastGenerationColors[i]);
        }
	}

    /// <summary>
    /// With probability generationDeviation the pattern moves one step, kept within 0 to
    /// numberOfPatterns - 1; otherwise it is inherited.
    /// For example, parent 2 gives 1, 2 or 3 with chances 0.2, 0.6 and 0.2.
    /// </summary>
    private int GetRandomChildPattern(int parentPattern)
    {
        float random = Random.Range(0f, 1f);
        if (random <= generationDeviation)
            return Mathf.Clamp(Random.Range(0, 2) == 0 ? parentPattern - 1 : parentPattern + 1, 0, numberOfPatterns - 1);

        return parentPattern;
    }  
}
