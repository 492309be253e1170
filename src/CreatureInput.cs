/*
 * Connects a VRInteractiveItem's click events to the creature: a single click calls
 * SelectCreature, while a double click is only logged. Handlers are attached in OnEnable and
 * removed in OnDisable, so a disabled component gets no clicks.
 */
using VRStandardAssets.Utils;
using UnityEngine;

public class CreatureInput : MonoBehaviour
{
    [SerializeField] private VRInteractiveItem m_InteractiveItem;
    [SerializeField] private CreatureBehaviour m_CreatureBehaviour;

    private Material m_material;

    private void OnEnable()
    {
        m_InteractiveItem.OnClick += HandleClick;
        m_InteractiveItem.OnDoubleClick += HandleDoubleClick;
    }


    private void OnDisable()
    {
        m_InteractiveItem.OnClick -= HandleClick;
        m_InteractiveItem.OnDoubleClick -= HandleDoubleClick;
    }


    private void HandleClick()
    {
        Debug.Log("Show click state");
        m_CreatureBehaviour.SelectCreature();
    }


    private void HandleDoubleClick()
    {
        Debug.Log("Show double click");
    }
}
