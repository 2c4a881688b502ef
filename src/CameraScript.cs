/*
 * Orbits the camera around a target on mouse drag (desktop) or single-finger touch drag (Android
 * and iPhone), and eases it back once input stops. Start records the camera's position and angle
 * offsets from the target. RotateCamera spins around the target and sets shouldRevert;
 * RevertCamera then lerps the position and slerps the rotation toward those offsets each frame
 * until within 0.05 units. Input and reverting are both skipped while GameController reports its
 * controls in use, and rotation is skipped after game over.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public Transform target;
    public float speed;

    /// <summary>
    /// Camera minus target in local space, measured once in Start; RevertCamera adds it back onto
    /// the target's current local position.
    /// </summary>
    private Vector3 posDiff = Vector3.zero;
    private Vector3 angleDiff = Vector3.zero;
    private bool shouldRevert;
    private float minYPos;
    private float maxYPos;

    // Use this for initialization
    void Start ()
    {
        posDiff = new Vector3(transform.localPosition.x - target.localPosition.x,
                                transform.localPosition.y - target.localPosition.y,
                                transform.localPosition.z - target.localPosition.z);
        angleDiff = new Vector3(transform.localEulerAngles.x - target.localEulerAngles.x,
                                transform.localEulerAngles.y - target.localEulerAngles.y,
                                transform.localEulerAngles.z - target.localEulerAngles.z);
        SetMinMaxPositions();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            if (Input.GetMouseButton(0) && GameController.SharedController().isUsingControls == false)
            {
                RotateCamera(Input.GetAxis("Mouse X"), false);
            }
            else if (posDiff != Vector3.zero && GameController.SharedController().isUsingControls == false && shouldRevert == true)
            {
                // Only reverts after a rotation has set shouldRevert; a posDiff equal to zero
                // skips reverting.
                RevertCamera();
            }
        }
        else
        {
            if (GameController.SharedController().isUsingControls == false && Input.touchCount == 1)
            {
                var touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Moved)
                {
                    // Negating the delta and rotating around Vector3.down gives the same turn as
                    // rotating around Vector3.up by the plain delta, so a rightward drag turns
                    // like a rightward mouse move; 0.1 scales the pixel delta down.
                    RotateCamera(-touch.deltaPosition.x * 0.1f, true);
                }
            }
            else if (posDiff != Vector3.zero && GameController.SharedController().isUsingControls == false && shouldRevert == true)
            {
                RevertCamera();
            }
        }
	}

    void RotateCamera (float val, bool touch)
    {
        if (GameController.SharedController().IsGameOver == true)
        {
            return;
        }

        if (shouldRevert == false)
        {
            SetMinMaxPositions();
        }

        if (touch)
        {
            transform.RotateAround(target.position, Vector3.down, val * speed);
        }
        else
        {
            transform.RotateAround(target.position, Vector3.up, val * speed);
        }

        shouldRevert = true;
    }

    void RevertCamera ()
    {
        // Keeps the camera's own height; only x and z return to the recorded offset.
        Vector3 pos = new Vector3(target.localPosition.x + posDiff.x,
                                  transform.localPosition.y,
                                  target.localPosition.z + posDiff.z);
        // A factor of Time.deltaTime * 3, e.g. 0.05 at 60 fps, closes about 5% of the gap each
        // frame, so the approach slows near the end.
        transform.localPosition = Vector3.Lerp(transform.localPosition, pos, Time.deltaTime * 3);
        Vector3 angle = new Vector3(target.localEulerAngles.x + angleDiff.x,
                                    target.localEulerAngles.y + angleDiff.y,
                                    target.localEulerAngles.z + angleDiff.z);
        transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(angle), Time.deltaTime * 3);

        float distance = Vector3.Distance(transform.localPosition, pos);
        // Only the position distance ends reverting; the rotation is not checked here.
        if (distance < 0.05f) {
            shouldRevert = false;
        }
    }

    void SetMinMaxPositions ()
    {
        minYPos = transform.localPosition.y - 0.9f;
        maxYPos = transform.localPosition.y + 0.6f;
    }
}
