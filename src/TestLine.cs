/*
 * Draws a red closed four-sided outline through the first four Lines transforms in the Scene view.
 */
using UnityEngine;

public class TestLine : MonoBehaviour
{
    public Transform[] Lines;

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(Lines[0].position, Lines[1].position);
        Gizmos.DrawLine(Lines[1].position, Lines[2].position);
        Gizmos.DrawLine(Lines[2].position, Lines[3].position);
        Gizmos.DrawLine(Lines[3].position, Lines[0].position);
    }
}
