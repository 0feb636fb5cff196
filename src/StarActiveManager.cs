/*
 * Shows or hides three star objects per level on enable, using StarDataManager counts.
 */
using UnityEngine;

public class StarActiveManager : MonoBehaviour
{
    public GameObject[] LevelStars = new GameObject[18];

    private void OnEnable()
    {
        InitStars();
    }

    public void InitStars()
    {
        for (int i = 0; i < StarDataManager.MAX_LEVEL; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // Example: level 2 holding 2 stars shows LevelStars[6] and [7] and hides [8].
                LevelStars[i * 3 + j].SetActive(j < StarDataManager.Instance.StarDatas[0, 0, i]);
            }
        }
    }
}
