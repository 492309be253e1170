/*
 * Keeps a fill level between 0 and fillCapacity and mirrors it in the uniform scale of
 * foodTransform. The bowl starts half full. A click on the VRInteractiveItem, or a selection while
 * not full, starts refilling at refillSpeed per second, with the sound playing until the bowl is
 * full. Other code removes food through ConsumeFood.
 */
using UnityEngine;

[RequireComponent(typeof(VRStandardAssets.Utils.VRInteractiveItem))]
[RequireComponent(typeof(AudioSource))]
public class FoodBowl : InteractiveItem
{
    private AudioSource audioSource;

    [HideInInspector]
    private VRStandardAssets.Utils.VRInteractiveItem m_InteractiveItem;

    public Transform foodTransform;
    public float fillCapacity = 100;
    public float fillValue = 0;

    private float refillSpeed = 33f;
    private bool refilling = false;

    private void OnEnable()
    {
        m_InteractiveItem = GetComponent<VRStandardAssets.Utils.VRInteractiveItem>();
        m_InteractiveItem.OnClick += Refill;
    }

    private void OnDisable()
    {
        m_InteractiveItem.OnClick -= Refill;
    }

    protected override void StartItem()
    {
        audioSource = GetComponent<AudioSource>();
        // With the default capacity of 100, this sets the level to 50; refilling the rest at 33
        // per second takes about 1.5 seconds.
        this.IncreaseFood(fillCapacity * 0.5f);
        this.AdjustFoodSize();
    }

    private void Update()
    {
        if(refilling && this.IncreaseFood(refillSpeed * Time.deltaTime))
        {
            Debug.Log("Food bowl full");
            refilling = false;
            audioSource.Stop();
        }
    }

    public override void SelectItem()
    {
        if (fillValue < fillCapacity)
            Refill();
    }

    private void Refill()
    {
        Debug.Log("Refilling");
        refilling = fillValue < fillCapacity;
        if (refilling)
            audioSource.Play();
    }

    private bool IncreaseFood(float amount)
    {
        fillValue += amount;
        fillValue = Mathf.Clamp(fillValue, 0, fillCapacity);
        AdjustFoodSize();
        if (fillValue >= fillCapacity)
            return true;

        return false;
    }


    public bool ConsumeFood(float value)
    {
        // Food is taken only when the whole amount is available; otherwise nothing changes and
        // false is returned.
        if (fillValue >= value)
        {
            fillValue -= value;
            AdjustFoodSize();
            return true;
        }

        return false;
    }

    private void AdjustFoodSize()
    {
        float ratio = fillValue / fillCapacity;
        foodTransform.localScale = new Vector3(ratio, ratio, ratio);
    }
}
