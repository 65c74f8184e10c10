/*
 * Eases mainCamera toward the fixed point (75, 50, -2) every frame, then stops for good once the
 * StopMoving call scheduled in Start clears the flag five seconds later.
 */
using UnityEngine;


public class AlignCamera : MonoBehaviour
{
    public Camera mainCamera;
    private bool camera_move_enabled = true;
    public int speed = 2;
    

    void Start()
    {
        Invoke("StopMoving", 5.0f);
    }

    void Update()
    {
        if (camera_move_enabled)
        {
            // The start point is this object's own transform, not the camera's; the factor speed *
            // deltaTime is about 0.03 at 60 fps with speed 2.
            mainCamera.transform.position = Vector3.Lerp(transform.position,
                                new Vector3(75, 50, -2), speed * Time.deltaTime);
        }
    }

    void StopMoving(){
        camera_move_enabled = false;
    }
}
