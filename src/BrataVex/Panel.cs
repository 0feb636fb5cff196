using UnityEngine;

namespace BrataVex
{
    //this is a class/component that is added to all panel bg objects outside the UIPanel-Root

    public class Panel : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] otherPanels;

        /// <summary>
        /// Keeps linked panels active along with this one; a null entry throws, an empty array does
        /// nothing.
        /// </summary>
        public void OnEnable()
        {
            for(int i = 0; i < otherPanels.Length; i++)
            {
                otherPanels[i].SetActive(true);
            }
        }

        public void OnDisable()
        {
            for (int i = 0; i < otherPanels.Length; i++)
            {
                otherPanels[i].SetActive(false);
            }
        }
    }
}
