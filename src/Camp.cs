/*
 * Each frame sends this object's position and an active, non-deactivating ball's position to its
 * material's shader vectors; when several balls qualify, the last in the array wins.
 */
using UnityEngine;

public class Camp : MonoBehaviour {

	public BallBehaviour[] balls;

	private Renderer mat;

	void Awake(){
	
		mat = GetComponent<Renderer> ();
	}


	void Update () {

		foreach (BallBehaviour ball in balls) {

			if(ball.gameObject.activeInHierarchy && !ball.deactivating)
				mat.material.SetVector ("_BallPosition", V3toV4(ball.gameObject.transform.position));

		}

		mat.material.SetVector ("_CampPosition",  V3toV4 (gameObject.transform.position));
	}

	private Vector4 V3toV4(Vector3 vec){

		Vector4 v = new Vector4();

		v.x = vec.x;
		v.y = vec.y;
		v.z = vec.z;
		v.w = 0;

		return v;
	}
}
