/*
 * Breeds creature skin colours. Start seeds both lists with initialColor for four creatures. Each
 * NewGeneration call copies the last generation into the parent list, derives one child per parent
 * by randomly scaling its channels, and writes each child to the matching creature's first
 * material as _ColorSkin.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorGenetics : MonoBehaviour
{
    public GameObject[] creatures;
    public Color initialColor;
	public List<Color> parentGenerationColors;
	public List<Color> lastGenerationColors;
    public float generationDeviation = 0.1f;
    private int numberOfCreatures = 4;

	// Use this for initialization
	void Start ()
	{
        // creatures must hold at least four entries, one per list index.
        for (int i = 0; i < numberOfCreatures; i++)
        {
            parentGenerationColors.Add(initialColor);
            lastGenerationColors.Add(initialColor);
            creatures[i].GetComponent<SkinnedMeshRenderer>().materials[0].SetColor("_ColorSkin", initialColor);
        }
	}

	public void NewGeneration()
	{
		Debug.Log ("Color new generation");
		parentGenerationColors.Clear ();
		for(int i = 0; i < lastGenerationColors.Count; i++)
		{
			parentGenerationColors.Add (lastGenerationColors[i]);
		}
		lastGenerationColors.Clear ();

        for (int i = 0; i < parentGenerationColors.Count; i++)
        {
            lastGenerationColors.Add(GetRandomChildColor(parentGenerationColors[i]));
            creatures[i].GetComponent<SkinnedMeshRenderer>().materials[0].SetColor("_ColorSkin", lastGenerationColors[i]);
        }
	}

	private Color GetRandomChildColor(Color parentColor)
	{
        float colorR = GetNewValue(parentColor.r, generationDeviation);
        float colorG = GetNewValue(parentColor.g, generationDeviation);
        float colorB = GetNewValue(parentColor.b, generationDeviation);

		return new Color(colorR, colorG, colorB);
	}
	
    private float GetNewValue(float oldValue, float deviation)
    {
        // With deviation 0.1, a channel of 0.5 becomes a random value from 0.45 to 0.55. Results
        // are clamped to 0 to 1, and a channel at 0 stays 0.
        return Mathf.Clamp(Random.Range(oldValue * (1 - deviation), oldValue * (1 + deviation)), 0f, 1f);
    }
}
