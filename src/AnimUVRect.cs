/*
 * Scrolls a RawImage's texture sideways by shifting its UV rect x offset by speed units per second
 * each frame, wrapping it within -1 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class AnimUVRect : MonoBehaviour
{
    RawImage rawImage;
    public float speed = -0.1f;

    void Start()
    {
        rawImage = GetComponent<RawImage>();
    }

    void Update()
    {
        Rect uvRect = rawImage.uvRect;
        uvRect.x += speed * Time.deltaTime;

        rawImage.uvRect = uvRect;
        // Wraps to the opposite end without keeping the overshoot, e.g. -1.05 becomes 1.0.
        if (uvRect.x < -1.0f)
        {
            uvRect.x = 1.0f;
        }
        else if (uvRect.x > 1.0f)
        {
            uvRect.x = -1.0f;
        }

        rawImage.uvRect = uvRect;
    }
}
