/*
 * Slides a background object sideways with device tilt to give a parallax effect. Start records
 * the anchor position, and each frame Update eases the object toward that anchor, offset
 * horizontally by the accelerometer x value times _deltaGrade.
 */
using UnityEngine;

public class ParallaxBackground : MonoBehaviour
{
    private Vector3 _initialPosition;

    [SerializeField] bool _inverted = false;
    [SerializeField] private float _moveMultiplier = 1;
    [SerializeField] private float _deltaGrade = 20.0f;

    void Start()
    {
        _initialPosition = this.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // get the gravity vector
        Vector3 tilt = Input.acceleration;

        if (!_inverted)
        {
            // The target keeps the anchor y but sets z to 0. A lerp factor of deltaTime*2 closes
            // about 3% of the remaining gap per frame at 60 fps, so the object glides instead of
            // snapping.
            gameObject.transform.position = Vector3.Lerp(
                gameObject.transform.position,
                new Vector3(_initialPosition.x + tilt.x * _deltaGrade, _initialPosition.y, 0.0f),
                Time.deltaTime * 2.0f);
        }
        else
        {
            // With _inverted set the offset is subtracted, so the layer moves against the tilt.
            gameObject.transform.position = Vector3.Lerp(
               gameObject.transform.position,
               new Vector3(_initialPosition.x - tilt.x * _deltaGrade, _initialPosition.y, 0.0f),
               Time.deltaTime * 2.0f);
        }
    }
}
