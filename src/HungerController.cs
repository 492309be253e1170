/*
 * Tracks hunger from 0 to 100. It rises by hungerIncrease once per second, and the creature is
 * pushed toward its eat state when hunger reaches hungerTrigger. EatState lowers it through
 * DecreaseHunger and uses IsSatisfied to choose between waiting for food and leaving.
 */
using UnityEngine;

[RequireComponent(typeof(CreatureBehaviour))]
public class HungerController : MonoBehaviour
{
    private CreatureBehaviour behaviour;

    [HideInInspector]
    public float currentHunger;
    public float initialHungerLevel;

    private float timer;

    private float maxHunger = 100.0f;
    public float hungerIncrease = 0.5f;
    public float hungerTrigger = 70.0f;
    public float minSatisfiedHunger = 30f;

    private void Awake()
    {
        behaviour = GetComponent<CreatureBehaviour>();
    }
    void Start()
    {
        currentHunger = Mathf.Clamp(initialHungerLevel, 0f, maxHunger);
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= 1)
        {
            IncreaseHunger(hungerIncrease);
            timer = 0;

            // Checked only on the one-second tick. The current state decides whether ToEatState
            // switches, so a state with an empty ToEatState is asked again every second.
            if (IsHungry() && behaviour.currentBehaviour != behaviour.eatState)
            {
                behaviour.currentBehaviour.ToEatState();
            }
        }
        
    }

    public void IncreaseHunger(float amount)
    {
        currentHunger += amount;
        currentHunger = Mathf.Clamp(currentHunger, 0f, maxHunger);
    }
    public void DecreaseHunger(float amount)
    {
        currentHunger -= amount;
        currentHunger = Mathf.Clamp(currentHunger, 0f, maxHunger);
    }

    private bool IsHungry()
    {
        return currentHunger >= hungerTrigger;
    }

    /// <summary>
    /// Hunger between minSatisfiedHunger and hungerTrigger, 30 to 70 by default, counts as neither
    /// hungry nor satisfied.
    /// </summary>
    public bool IsSatisfied()
    {
        return currentHunger < minSatisfiedHunger;
    }
}
