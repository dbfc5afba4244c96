/*
 * A marker mesh that zone handlers place, scale, tint and hide.
 */
using UnityEngine;

public class TargetRenderer : MonoBehaviour
{
	public MeshRenderer meshRenderer;

	public float minRadius = 1f;

	public void ShowRenderer(Vector3 targetPos, float radius)
	{
		// Clamped to minRadius, so 0.4 with minRadius 1 gives scale 1.
		if (radius < minRadius)
		{
			radius = minRadius;
		}
		transform.position = targetPos;
		transform.localScale = new Vector3(radius, radius, radius);
		meshRenderer.enabled = true;
	}

	public void SetColor(Color color)
	{
		meshRenderer.material.color = color;
	}

	public void HideRenderer()
	{
		meshRenderer.enabled = false;
		// Colour returns to white so a tint set by one zone does not carry into the next show.
		meshRenderer.material.color = Color.white;
	}
}
