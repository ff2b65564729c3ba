/*
 * Pushes anything with a CharacterController that stays in this trigger backward along the tile's
 * forward axis.
 */
using UnityEngine;

public class ConveyorTile : MonoBehaviour {
	public float _force = 0.25f;
	public float _speed = 0.5f;
	private void OnTriggerStay(Collider col){
		if(col.gameObject.GetComponent<CharacterController>() != null) {
			Vector3 dir = transform.forward;
			// With the defaults, each call moves it 0.5 × 0.25 = 0.125 units.
			col.transform.position = Vector3.Lerp(col.transform.position, col.transform.position - (dir * _force), _speed);
		}
	}
}
