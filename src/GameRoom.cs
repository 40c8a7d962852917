/*
 * When a body on the Boss layer collides with this object, its 2D velocity is zeroed so it stops
 * on impact.
 */
using UnityEngine;

public class GameRoom : MonoBehaviour {
	
	void OnCollisionEnter2D(Collision2D coll){
	
		if (coll.gameObject.layer == LayerMask.NameToLayer ("Boss")) {
			
			Rigidbody2D rigid = coll.transform.GetComponent<Rigidbody2D>();

			if (rigid != null) {
				rigid.velocity = Vector2.zero;
			}

		}
		
	}
	
	
}
