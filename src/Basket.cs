/*
 * Counts objects tagged Toy that enter this object's trigger collider. Each one adds a point and
 * plays the attached sound, and the score is shown in scoreText as two digits.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(AudioSource))]
public class Basket : MonoBehaviour
{
    private AudioSource audioSource;
    public Text scoreText;
    private int currentScore;

    private int MAX_SCORE = 99;

    private void Start()
    {
        UpdateCanvas();
        audioSource = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Toy"))
        {
            IncreaseScore(1);
            audioSource.Play();
        }
    }

    private void IncreaseScore(int points)
    {
        currentScore += points;
        OverflowCheck();
        UpdateCanvas();
    }

    private void OverflowCheck()
    {
        // The score wraps instead of growing past two digits: at 99, one more point makes 100,
        // which resets to 0.
        if (currentScore > MAX_SCORE)
        {
            currentScore = 0;
        }
    }

    private void UpdateCanvas()
    {
        scoreText.text = currentScore.ToString("00");
    }
}
