/*
 * Moves every object tagged "BackGround" with the camera to create a parallax effect. Each frame
 * it adds the camera's movement since the last frame to each background, scaled by the negated z
 * of that background.
 */
using UnityEngine;

public class Parallaxing : MonoBehaviour
{
    public GameObject[] backgrounds;
    private float[] ParallaxingScale;
    public float Smoothing = 1;
    private Transform cam;
    private Vector3 CameraPos;
    // Use this for initialization
    void Start()
    {
        cam = Camera.main.transform;
        CameraPos = cam.position;
        // The inspector array is replaced by the tagged objects found at start.
        backgrounds = GameObject.FindGameObjectsWithTag("BackGround");
        ParallaxingScale = new float[backgrounds.Length];
        for (int i = 0; i < backgrounds.Length; i++)
        {
            // Example: a background at z=-0.5 gets a factor of 0.5 and follows half of the
            // camera's movement. A positive z makes it move the other way.
            ParallaxingScale[i] = backgrounds[i].transform.position.z * -1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < backgrounds.Length; i++)
        {
            float parallax_x = (cam.position.x - CameraPos.x) * ParallaxingScale[i];
            float parallax_y = (cam.position.y - CameraPos.y) * ParallaxingScale[i];
            Vector3 BackpoundTargetPos = new Vector3(backgrounds[i].transform.position.x + parallax_x,
                backgrounds[i].transform.position.y + parallax_y,
                backgrounds[i].transform.position.z);
            // Lerp clamps Smoothing to 0 to 1. At 1 the background jumps straight to the target,
            // and smaller values move only part of the way.
            backgrounds[i].transform.position = Vector3.Lerp(backgrounds[i].transform.position, BackpoundTargetPos, Smoothing);
        }

        // Storing the position after the loop makes the next frame's offset the movement of one
        // frame only.
        CameraPos = cam.position;
    }
}
