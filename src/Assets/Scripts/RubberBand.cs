/*
 * Redraws a two-point line between two transforms every frame so it follows them as they move.
 */
using UnityEngine;

public class RubberBand : MonoBehaviour
{
    [SerializeField]
    private LineRenderer lineRenderer;
    [SerializeField]
    private Transform startPos, endPos;

    void Update()
    {
        lineRenderer.SetPosition(0, startPos.position);
        lineRenderer.SetPosition(1, endPos.position);
    }
}
