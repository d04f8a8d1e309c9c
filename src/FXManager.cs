/*
 * Drives the effects around a shot, acting on the BallManager's current ball. OnGoalShoot starts
 * grass, the ball's fire, a small explosion and a ground trail, and sets perfectAnim; OnGoalReach
 * or ForcePerfectEnd later stops grass and fire, the former also playing fireworks, a shake and a
 * goal explosion. ClaimBall and DontClaimBall show or hide rings after a delay, and Update
 * advances that delay, the grass tracking and the trail fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class FXManager : MonoBehaviour {

	private Shake shake;

	public BallManager ball;
	public AudioManager audioManager;

	public Image groundTrail;

	[Header("Particle Systems")]
	public ParticleSystem ringsParticles;
	public GameObject grassGeiser;
	public GameObject fireworks;

	public ParticleSystem[] fireballs;

	public GameObject tinyExplosion;
	public GameObject goalExplosion;

	private float timerClaimBall;
	private float claimBallTime;

	private bool trailIsActive;
	private float trailAlpha;
	private Color trailCol;

	private ParticleSystem[] grassParticles;
	private ParticleSystem[] fwParticles;
	private ParticleSystem[] explosion;
	private ParticleSystem[] goalExpl;

	[Header("Public data")]
	public float pulseDelay;
	public bool ringsWaiting;

	public bool perfectAnim;



	void Start () {
	
		shake = GetComponent<Shake> ();

		// GetComponentsInChildren without arguments skips inactive objects, so these roots are
		// enabled before their particle systems are gathered; the grass children are then hidden
		// until ActivateGrass shows them.
		goalExplosion.gameObject.SetActive (true);
		ringsParticles.gameObject.SetActive (false);

		fireworks.gameObject.SetActive (true);
		grassGeiser.gameObject.SetActive (true);

		fwParticles =  fireworks.GetComponentsInChildren<ParticleSystem>();
		grassParticles =  grassGeiser.GetComponentsInChildren<ParticleSystem>();

		explosion = tinyExplosion.GetComponentsInChildren<ParticleSystem>();
		goalExpl = goalExplosion.GetComponentsInChildren<ParticleSystem>();

		groundTrail.fillAmount = 0;
		trailIsActive = false;

		trailAlpha = 1;
		trailCol = new Vector4(1,1,1,trailAlpha);

		groundTrail.gameObject.SetActive(false);


		foreach(ParticleSystem fw in grassParticles){
			fw.gameObject.SetActive (false);
		}
		

	}
	
	// Update is called once per frame
	void Update () {

		if(ringsWaiting){
			timerClaimBall += Time.deltaTime;

			// Rings appear once timerClaimBall reaches claimBallTime; with claimBallTime 0 in the
			// tutorial that is the first frame, otherwise after pulseDelay seconds.
			if(timerClaimBall>=claimBallTime){
				ringsParticles.gameObject.SetActive(true);
			}
		}

		if(perfectAnim && grassGeiser.gameObject.activeInHierarchy){
			// Only z follows the ball; the grass keeps its own x and y.
			grassGeiser.transform.position = new Vector3(grassGeiser.transform.position.x, grassGeiser.transform.position.y, ball.currentBall.transform.position.z);
		}

		if (trailIsActive) {
			// Fill grows by 6 per second, so an empty trail fills in about 1/6 second; after that
			// alpha drops 0.2 per second, fading from 1 in about 5 seconds before the object is
			// hidden.
			groundTrail.fillAmount += Time.deltaTime * 6f;

			if(groundTrail.fillAmount>=1){
				trailIsActive = false;
			}

		}else if(trailAlpha>0 && groundTrail.gameObject.activeInHierarchy){
			trailAlpha -= Time.deltaTime*0.2f;
			groundTrail.color = new Vector4(1,1,1,trailAlpha);
		}else if(trailAlpha<=0){
			groundTrail.gameObject.SetActive(false);
		}
	}

	void ActivateGroundTrail(){
		groundTrail.gameObject.SetActive (true);

		groundTrail.fillAmount = 0;
		trailIsActive = true;

		trailAlpha = 1;
		groundTrail.color = trailCol;
	}

	public void ClaimBall(bool isTutorial){

		// The timer restarts only when rings are not already waiting, so repeated calls keep the
		// running count; the delay itself is updated on every call.
		if (!ringsWaiting) {
			ringsWaiting = true;
			timerClaimBall = 0;				
		}

		if(isTutorial){
			claimBallTime = 0;
		}else{
			claimBallTime = pulseDelay;
		}
	}

	public void DontClaimBall(){
		ringsParticles.gameObject.SetActive(false);
		ringsWaiting = false;
	}

	void DisableGrass(){
		foreach(ParticleSystem fw in grassParticles){
			fw.Stop();

		}
	}

	void ActivateGrass(){

		foreach(ParticleSystem fw in grassParticles){
			fw.gameObject.SetActive(true);

			if(fw.isStopped){
				fw.Play();
			}
		}

		perfectAnim = true;
	}

	void ActivateFireworks(){
		foreach(ParticleSystem fw in fwParticles){
			fw.Play();
		}
	}

	void ActivateExplosion(){
		foreach(ParticleSystem fw in explosion){
			fw.Play();
		}
	}

	void ActivateFire(ParticleSystem fireParticles){
		fireParticles.Play();
	}

	void DisableFire(ParticleSystem fireParticles){
		fireParticles.Stop();
	}

	void GoalExplosion(){
		foreach(ParticleSystem fw in goalExpl){
			fw.Play();
		}
	}

	public void OnGoalReach(){
		
		if (perfectAnim) {
			
			DisableGrass ();
			DisableFire (ball.currentBall.GetComponentInChildren<ParticleSystem> ());

			ActivateFireworks ();

			shake.DoShake ();
			GoalExplosion ();

			perfectAnim = false;
		}
	}

	public void ForcePerfectEnd(){
		if (perfectAnim) {
			DisableGrass ();
			DisableFire (ball.currentBall.GetComponentInChildren<ParticleSystem> ());
			perfectAnim = false;
		}
	}

	public void OnGoalShoot(){

		ActivateGrass ();
		ActivateFire (ball.currentBall.GetComponentInChildren<ParticleSystem> ());
		ActivateExplosion ();
		ActivateGroundTrail ();

	}

	public void NewRecordEffects(){

		foreach (ParticleSystem p in fwParticles) {
			// Looping keeps fireworks emitting until NewRecordEffectsEnd turns it off, stops them
			// with their children and clears live particles.
			p.loop = true;
			p.Play();
		}
	}

	public void NewRecordEffectsEnd(){

		foreach (ParticleSystem p in fwParticles) {
			p.loop = false;
			p.Stop(true);
			p.Clear();
		}
	}



}
