using UnityEngine;

/// <summary>
/// Spawns an item at a random spot inside this RectTransform, cloned from the hidden template at
/// child 0.
/// </summary>
public class ItemSpawnController : MonoBehaviour {

	public void genNewItem() {
		Transform template = transform.GetChild(0);
		Transform item = Instantiate(template, transform, false);
		// Items are told apart by name, so the clone keeps the template's.
		item.name = template.name;
		RectTransform area = GetComponent<RectTransform>();
		Vector2 min = area.TransformPoint(area.rect.min);
		Vector2 max = area.TransformPoint(area.rect.max);
		item.position = new Vector2(Random.Range(min.x, max.x), Random.Range(min.y, max.y));
		item.gameObject.SetActive(true);
	}
}
