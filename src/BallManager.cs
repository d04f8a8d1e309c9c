/*
 * Pools ball objects, hiding all at start; CallBall shows the first hidden one and makes it
 * current, and later shoot and readiness calls go to that ball.
 */
using UnityEngine;

public class BallManager : MonoBehaviour {

	public BallBehaviour[] balls;
	public BallBehaviour currentBall;
	// Use this for initialization
	void Start () {
		for (int i = 0; i < balls.Length; i++) {
			balls [i].gameObject.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Takes the first inactive ball in array order, e.g. ball 2 when 0 and 1 are active; if none
	/// is inactive, nothing changes.
	/// </summary>
	public void CallBall(){
		for (int i = 0; i < balls.Length; i++) {
			if(!balls[i].gameObject.activeInHierarchy){
				balls [i].gameObject.SetActive (true);

				currentBall = balls [i].gameObject.GetComponent<BallBehaviour>();
				currentBall.isUsed = false;
				currentBall.CallBall ();
				break;
			}
		}
	}

	public bool IsReady(){
		return currentBall.isReadyToChut;
	}

	public void ShootGoal(bool perfect){
		if(currentBall.isUsed==false)
		currentBall.ShootGoal (perfect);
	}

	public void ShootMiss(){
		if(currentBall.isUsed==false)
		currentBall.ShootMiss ();
	}

	public bool IsBallAvailable(){

		for (int i = 0; i < balls.Length; i++) {
			if(!balls[i].gameObject.activeInHierarchy){
				return true;				
			}
		}

		return false;
	}

}
