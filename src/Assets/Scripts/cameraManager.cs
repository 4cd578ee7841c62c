/*
 * Moves and zooms the camera every frame. Arrow keys and middle-mouse dragging pan it in its own
 * plane, and the scroll wheel changes the field of view between 30 and 90. Its position is then
 * clamped to x in [-30, 30] and y in [-25, 25].
 */
using UnityEngine;

public class cameraManager : MonoBehaviour
{

    Camera c;
    int maxView = 90;
    int minView = 30;
    float slideSpeed = 20;
    
    int  panSpeed    = 5;
    float mouseCenter;
    bool isDragging;
    float dragspeed = 10f;
    Vector3 mousePos;
    Vector3 oriScreenPos;
    // Start is called before the first frame update
    void Start()
    {
        c = GetComponent<Camera>();
    }
    // Update is called once per frame
    void Update()
    {
        Vector3 translation = new Vector3(0,0,0);
        
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // Each held arrow moves the camera 5 × 0.01 = 0.05 units per frame along its own axes,
            // without scaling by frame time.
            translation += transform.up * panSpeed * 0.01f;
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            translation -= transform.up * panSpeed * 0.01f;
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            translation += transform.right * panSpeed * 0.01f;
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            translation -= transform.right * panSpeed * 0.01f;
        }
        
        // Mouse button 2 is the middle button. Its press position is where drag deltas are
        // measured from.
        if (Input.GetMouseButtonDown(2))
        {
            isDragging = true;
            mousePos = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(2))
        {
            isDragging = false;
        }

        if (isDragging)
        {
            Vector3 diff = Input.mousePosition - mousePos;
            // Pixel motion is scaled by 0.01 × 10 and inverted, so a 20 px drag to the right moves
            // the camera 2 units left and the scene follows the cursor.
            translation += diff * 1 * 0.01f * dragspeed * -1;
            mousePos = Input.mousePosition;
        }

        // Zeroing z keeps panning from moving the camera along its local forward axis.
        translation.z = 0;
        transform.Translate(translation, Space.Self);
        
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        // Each frame with scroll input changes the FOV by 10 × 20 × 0.01 = 2 degrees, then clamps
        // it. For example, 89 becomes 91 and is set back to 90.
        if (scroll < 0 && c.fieldOfView <= maxView)
        {
            c.fieldOfView += 10 * slideSpeed * 0.01f;
            if (c.fieldOfView >= maxView)
            {
                c.fieldOfView = maxView;
            }
        }
        else
        {
            if (scroll > 0 && c.fieldOfView >= minView)
            {
                c.fieldOfView -= 10 * slideSpeed * 0.01f;
                if (c.fieldOfView <= minView)
                {
                    c.fieldOfView = minView;
                }
            }
        }

        // Clamping runs after the move, so panning can never leave the allowed area.
        if (transform.position.x > 30)
        {
            transform.position = new Vector3(30, transform.position.y, transform.position.z);
        }
        if (transform.position.x < -30)
        {
            transform.position = new Vector3(-30, transform.position.y, transform.position.z);
        }
        if (transform.position.y > 25)
        {
            transform.position = new Vector3(transform.position.x,25, transform.position.z);
        }
        if (transform.position.y < -25)
        {
            transform.position = new Vector3(transform.position.x, -25, transform.position.z);
        }
    }
}
