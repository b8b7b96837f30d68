/*
 * Reports any collider entering this trigger through the BoundaryHit message.
 */
using UnityEngine;

public class Boundary : MonoBehaviour {
	
	void OnTriggerEnter( Collider c )	{
		Messenger<GameObject>.Broadcast( "BoundaryHit", c.gameObject );
	}
}
