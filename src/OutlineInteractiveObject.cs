using UnityEngine;
using VRStandardAssets.Utils;

public class OutlineInteractiveObject : MonoBehaviour {
	
	[SerializeField] private VRInteractiveItem m_InteractiveItem;           
	[SerializeField] private Shader outlineShader;

	private Shader m_shader;
	private Material m_material;

	private void OnEnable()
	{
		m_material = GetComponent<Renderer>().material;
		// The starting shader is saved once, so ClearOutline can restore it after the outline shader
		// is swapped in, even if the object was disabled while outlined.
		if (m_shader == null)
			m_shader = m_material.shader;
		m_InteractiveItem.OnOver += HandleOver;
		m_InteractiveItem.OnOut += HandleOut;
	}
	
	
	private void OnDisable()
	{
		m_InteractiveItem.OnOver -= HandleOver;
		m_InteractiveItem.OnOut -= HandleOut;
	}	
	
	private void HandleOver()
	{
		Debug.Log("Show over state");
		DrawOutline();
	}	
	
	private void HandleOut()
	{
		Debug.Log("Show out state");
		ClearOutline();
	}
	
	/// <summary>
	/// Replaces the whole shader rather than adding an extra pass.
	/// </summary>
	private void DrawOutline()
	{
		m_material.shader = outlineShader;
	}
	
	private void ClearOutline()
	{
		m_material.shader = m_shader;
	}
}
