using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SimpleActivatorMenu : MonoBehaviour
    {
        // An incredibly simple menu which, when given references
        // to gameobjects in the scene
        public GUIText camSwitchButton;
        public GameObject[] objects;
        

        private int m_CurrentActiveObject;
        

		/// <summary>
		/// objects must hold at least one element. Only the label is set here; active states change
		/// only when NextCamera runs.
		/// </summary>
		private void OnEnable()
        {
            // active object starts from first in array
            m_CurrentActiveObject = 0;
            camSwitchButton.text = objects[m_CurrentActiveObject].name;
        }


        public void NextCamera()
        {
            // Wraps past the last entry. With 3 objects the index goes 0, 1, 2, 0.
            int nextactiveobject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

            for (int i = 0; i < objects.Length; i++)
            {
                // Exactly one object is left active.
                objects[i].SetActive(i == nextactiveobject);
            }

            m_CurrentActiveObject = nextactiveobject;
        camSwitchButton.text = objects[m_CurrentActiveObject].name;
        }
    }
}
