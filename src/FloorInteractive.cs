/*
 * Turns a pointer press on the floor layer into a world-space hit point and passes it to
 * GameManager.OnPointerClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FloorInteractive : MonoBehaviour, IPointerDownHandler
{
	//=============================MY_VARIABLE==================================

	// Private Variable
	private RaycastHit2D hit;
	private Vector3 mousePosition;
	
	// SerializeField Variable
	[SerializeField]
	private LayerMask floorLayer;
	[SerializeField]
	private float raycastDistance;
	
	//=============================MY_METHOD====================================

	public void OnPointerDown(PointerEventData eventData)
   	{
		mousePosition = Camera.main.ScreenToWorldPoint(eventData.position);
		// A zero direction makes this a point test at the press position, not a ray cast.
		hit = Physics2D.Raycast(mousePosition, Vector2.zero, raycastDistance, floorLayer);
		if(hit.collider != null)
		{
			GameManager.Instance.OnPointerClick(hit.point);
		}
	}
}
