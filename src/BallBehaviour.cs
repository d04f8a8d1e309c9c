/*
 * Moves a ball through entry, shot and reset. After Awake, Update rolls the ball from spawnPointZ
 * to penaltyPointZ and then sets isReadyToChut. ShootGoal or ShootMiss sets a target and starts an
 * eased flight from the ball's current position. Hitting the "Goal" trigger gives control to
 * physics with a forward impulse and deactivates the ball 1.5 seconds later. CallBall puts the
 * ball back at its start so entry runs again, and callers poll IsReady before shooting.
 */
using UnityEngine;
using FyberPlugin.Internal;
using FyberPlugin;

public class BallBehaviour : MonoBehaviour {

    /// <summary>
    /// Non-perfect goals aim at random points in this rectangle. The miss rectangle below sits
    /// entirely above it in y (6.5–9 against 1–4.7).
    /// </summary>
    private const float GOAL_MIN_X = -7.8f;
    private const float GOAL_MAX_X = 7.8f;
    private const float GOAL_MIN_Y = 1f;
    private const float GOAL_MAX_Y = 4.7f;

    private const float MISS_MIN_X = -9f;
    private const float MISS_MAX_X = 9f;
    private const float MISS_MIN_Y = 6.5f;
    private const float MISS_MAX_Y = 9f;

    public Transform target;
    private Rigidbody rigidbody;
    private Quaternion initRot;
    private TrailRenderer trail;
    private FXManager fxManager;
    private AudioManager audioManager;

    /// <summary>
    /// The final values are read from target again on every shot.
    /// </summary>
    private float initialValueX, finalValueX;
    public float currentValueX;
    private float initialValueZ, finalValueZ;
    public float currentValueZ;
    private float initialValueY, finalValueY;
    public float currentValueY;

    private float initialRotX, finalRotX, currentRot;

    public float timeDuration;
    public float animDuration;
    public float penaltyPointZ;
    public float spawnPointZ;
    private Vector3 penaltyPoint;

    private bool isTraveling;
    private bool isEntering;
    public bool isUsed;
    public bool isReadyToChut;

    private float timer;
    private float deactivateTimer;
    public bool deactivating;


    void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();
        rigidbody.isKinematic = false;
        trail = GetComponent<TrailRenderer>();
        fxManager = GameObject.Find("FXManager").GetComponent<FXManager>();
        audioManager = GameObject.Find("Audio Manager").GetComponent<AudioManager>();
        initialValueX = transform.position.x;
        initialValueY = transform.position.y;
        initialValueZ = transform.position.z;
        finalValueX = target.position.x;
        finalValueY = target.position.y;
        finalValueZ = target.position.z;

        transform.rotation = initRot = Quaternion.Euler(new Vector3(0f, 180f, 0f));

        isTraveling = isReadyToChut = isUsed = false;
        isEntering = true;
        trail.enabled = false;
        timer = 0f;
    }

    void Update()
    {
        if(isEntering)
        {
            timer += Time.deltaTime;
            // The z position is linear in time. With spawn -10, penalty 0 and animDuration 2,
            // timer 1 gives -5. Entry ends once z reaches penaltyPointZ, which needs spawnPointZ
            // to be below it.
            currentValueZ = spawnPointZ + (timer / animDuration * (penaltyPointZ - spawnPointZ));
            currentRot = (float)Easing.CubicEaseOut(timer, 0f, -720f, animDuration);
            if (currentValueZ < penaltyPointZ)
            {
                transform.position = new Vector3(initialValueX, initialValueY, currentValueZ);
                transform.rotation = Quaternion.Euler(new Vector3(currentRot, 180f, 0f));
            }
            else
            {
                // Snapping to penaltyPointZ keeps a long frame from leaving the ball past that
                // point. Zeroing timer here means the flight easing starts from 0.
                transform.position = new Vector3(initialValueX, initialValueY, penaltyPointZ);
                transform.rotation = Quaternion.Euler(new Vector3(currentRot, 180f, 0f));
                isReadyToChut = true;
                isEntering = false;
                timer = 0f;
            }
        }
        else if (isTraveling && timer <= timeDuration)
        {
            timer += Time.deltaTime;
            currentValueX = (float)Easing.BackEaseOut(timer, penaltyPoint.x, finalValueX, timeDuration);
            currentValueY = (float)Easing.BackEaseOut(timer, penaltyPoint.y, finalValueY, timeDuration);
            currentValueZ = (float)Easing.Linear(timer, penaltyPoint.z, finalValueZ, timeDuration/3);
            transform.position = new Vector3(currentValueX, currentValueY, currentValueZ);
        }

        // This countdown runs apart from entry and flight, and OnTriggerEnter starts it.
        if(deactivating)
        {
            deactivateTimer += Time.deltaTime;

            if(deactivateTimer >= 1.5f)
            {
                gameObject.SetActive(false);
                deactivating = false;
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Goal")
        {
            isTraveling = false;
            // The body is made non-kinematic before the impulse so the force moves it.
            rigidbody.isKinematic = false;
            rigidbody.AddForce(Vector3.forward * 1850, ForceMode.Impulse);
            deactivating = true;
            fxManager.OnGoalReach();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Goalpost")
        {
            audioManager.PlayFX(audioManager.postHit);
        }
    }

    public void ShootGoal(bool perf)
    {
        if (!perf)
        {
            trail.enabled = true;
            target.position = new Vector3(Random.Range(GOAL_MIN_X, GOAL_MAX_X), Random.Range(GOAL_MIN_Y, GOAL_MAX_Y), target.position.z);
            audioManager.PlayFX(audioManager.goal);
        }
        else
        {
            // A perfect shot always aims at x 0, y 1.5 and gets no trail. Other goals pick a
            // random point in the goal rectangle.
            target.position = new Vector3(0f, 1.5f, target.position.z);
            fxManager.OnGoalShoot();
            audioManager.PlayFX(audioManager.perfect);
        }
        finalValueX = target.position.x;
        finalValueY = target.position.y;
        finalValueZ = target.position.z;
        // The current position becomes the start point of the eased flight.
        penaltyPoint = transform.position;
        isReadyToChut = false;
        isTraveling = true;
        isUsed = true;
    }

    public void ShootMiss()
    {
        trail.enabled = true;
        target.position = new Vector3(Random.Range(MISS_MIN_X, MISS_MAX_X), Random.Range(MISS_MIN_Y, MISS_MAX_Y), target.position.z);
        finalValueX = target.position.x;
        finalValueY = target.position.y;
        finalValueZ = target.position.z;
        penaltyPoint = transform.position;
        isTraveling = true;
        isReadyToChut = false;
        isUsed = true;
        audioManager.PlayFX(audioManager.miss);
    }

    public void CallBall()
    {
        trail.enabled = false;
        // Making the body kinematic stops whatever motion the goal impulse left. Both timers go
        // back to 0 so the next entry and deactivation count start fresh.
        rigidbody.isKinematic = true;
        isTraveling = false;
        isEntering = true;
        transform.position = new Vector3(initialValueX, initialValueY, initialValueZ);
        transform.position = transform.position;
        transform.rotation = initRot;
        timer = 0f;
        deactivateTimer = 0f;

        fxManager.ForcePerfectEnd();
    }

    public bool IsReady()
    {
        return isReadyToChut;
    }
}
