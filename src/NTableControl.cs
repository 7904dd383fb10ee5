/*
 * Forwards mouse clicks on its object to NTableController.TileClick.
 */
using UnityEngine;

public class NTableControl : MonoBehaviour
{
	private void OnMouseDown()
	{
		NTableController.instance.TileClick(gameObject);
	}
}
