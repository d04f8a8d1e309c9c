using UnityEngine;

/// <summary>
/// Fires OnHit on the first frame of a press whose ray from the main camera hits a collider with
/// this object's name, on the layer in maskName.
/// </summary>
public class Hitable : MonoBehaviour
{
    public bool isDisabled;

    public bool thisFrameTouch;
    public bool lastFrameTouch;
    RaycastHit hit;
    public string maskName;

    int mask;

    void Awake()
    {
        mask = LayerMask.GetMask(maskName);
    }

    // Use this for initialization
    void Start()
    {
        // Starts disabled, so Enable must be called before any hit is reported.
        isDisabled = true;
        lastFrameTouch = false;
    }



    // Update is called once per frame
    void Update()
    {
        EarlyUpdate();
        lastFrameTouch = thisFrameTouch;
        // Comparing with last frame's value makes a held press count only once.
        thisFrameTouch = Input.GetButton("Fire1");
        if (!isDisabled && thisFrameTouch && !lastFrameTouch)
        {
            //Ray from the Main Camera to the touch location
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            //Chech if the ray hit any colliders.
            if (Physics.Raycast(ray, out hit, 500, mask) && hit.collider.gameObject.name == name)
            {
                OnHit();
            }
        }
    }

    protected virtual void OnHit()
    {

    }

    protected virtual void EarlyUpdate()
    {

    }

    protected virtual void LateUpdate()
    {

    }

    public virtual void Enable()
    {
        isDisabled = false;
    }

    public virtual void Disable()
    {
        isDisabled = true;
    }
}
