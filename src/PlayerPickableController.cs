/*
 * Tracks whether the player holds an item. On a global click while holding one that isn't
 * mid-pick, it drops the item and launches it along the camera's forward at speed 6. It then
 * raises the static OnItemThrown event.
 */
using UnityEngine;
using VRStandardAssets.Utils;

public class PlayerPickableController : MonoBehaviour {
	[SerializeField] private VRInput           m_VRInput; 
    
	public bool isEmpty = false;
	public bool picking = false;

	public GameObject itemPicked;

	public delegate void ItemThrown(GameObject item); 
	public static event ItemThrown OnItemThrown;
   
	void OnEnable ()
	{
		m_VRInput.OnClick += HandleGlobalClick;
	}


	void OnDisable ()
	{
		m_VRInput.OnClick -= HandleGlobalClick;
	}

	private void HandleGlobalClick()
	{
		if (!isEmpty && !picking) {
			ThrowIt ();	
		}
		// Cleared on every click, so only the click that started a pick is skipped.
		picking = false;
	}

	void ThrowIt()
	{
		Debug.Log ("Global");
		PickableObject itemP = itemPicked.GetComponent<PickableObject> ();
		itemP.DropItem();
		itemP.m_rigidBody.velocity =  Camera.main.transform.forward * 6;
		isEmpty = true;

		PlayerPickableController.OnItemThrown (itemPicked);
	}
}
