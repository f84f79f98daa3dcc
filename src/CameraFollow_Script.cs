/*
 * Each physics step, while isFollowing is set, eases the camera toward the target position plus
 * offset using SmoothDamp. SetTarget and SetSmoothTime change what is followed and how quickly.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class CameraFollow_Script : MonoBehaviour
{
    [SerializeField] private Transform target;
    public bool isFollowing;

    [SerializeField] private Vector3 offset;
    [SerializeField] private float smoothTime;



    /// <summary>
    /// SmoothDamp's running velocity, kept between steps so the easing stays continuous.
    /// </summary>
    Vector3 velocity = Vector3.zero;

    private void FixedUpdate()
    {
        if (isFollowing == true)
        {
            Vector3 targetPosition = target.position + offset;

            transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, smoothTime);
        }
    }
    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
    }
    public void SetSmoothTime(float newSmoothTime)
    {
        smoothTime = newSmoothTime;
    }
}
