/*
 * Applies m_RenderScale, 1.5 by default, to VRSettings.renderScale once when Start runs, which
 * scales the resolution of the VR render targets.
 */
using UnityEngine;
using UnityEngine.VR;

namespace VRStandardAssets.Examples
{
    public class ExampleRenderScale : MonoBehaviour
    {
        [SerializeField] private float m_RenderScale = 1.5f;
        
        private void Start()
        {
            // Set the new render scale
            VRSettings.renderScale = m_RenderScale;
        }
    }
}
