using UnityEngine;
using UnityEngine.UI;

namespace VRStandardAssets.Utils
{
    public class VRFPSCounter : MonoBehaviour
    {
        private float m_DeltaTime;
        private Text m_Text;
        /// <summary>
        /// Exponential smoothing: each frame moves the average 10% toward the latest frame time, so
        /// one slow frame barely shifts the readout.
        /// </summary>
        private const float k_SmoothingCoef = 0.1f;

        private void Start()
        {
            m_Text = GetComponent<Text>();
        }

        private void Update()
        {
            // Use smoothed time to get a more readable view based
            m_DeltaTime += (Time.deltaTime - m_DeltaTime)*k_SmoothingCoef;
            float fps = 1.0f/m_DeltaTime;

            m_Text.text = Mathf.FloorToInt(fps) + " fps";

            // Ability to hide whilst showing the demo for how it can be used.
            if (Input.GetKeyDown(KeyCode.F))
            {
                m_Text.enabled = !m_Text.enabled;
            }
        }
    }
}
