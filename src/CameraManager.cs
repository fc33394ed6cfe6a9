/*
 * Controls the camera rig: wheel and pinch zoom, right-button and two-finger twist rotation, drag
 * across the ground, and a long press that picks a building to move. Update tries the gesture
 * handlers first and falls back to MoveAndTap, then eases the rig toward the cursor while the
 * static CanMove allows it. MoveAndTap keeps a 30-frame window of button states to tell a long
 * press from a tap. CanMove is shared with BuildingPlacementHandler, which clears it while a
 * building is dragged; LateUpdate sets it again on release.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public static CameraManager I;

    [SerializeField] Camera cam;
    [SerializeField] Transform camHolder;

    [SerializeField] float zoomSensitivity=1;
    [SerializeField] int minDist = 37;
    [SerializeField] int maxDist = 77;

    Vector3 targetPosition;
    bool move = false;

	public static bool CanMove = true;

    int blockers = 0;
    int carriedBlockers = 0;
    bool fixedUpdateIsDone = false;
    
    bool blocked = false;

    [SerializeField] float rotationAmount = 0.6f;

    float startCamRotX;
    float startCamFOV;

    public LayerMask groundLayer;
    Vector3 lastDragPos;
    bool wasDraggingLastFrame;
    bool DragStarted;

    List<bool> lastTouches;

    Touch[] lastFrameTouches;
    private float rotY;

    private void Awake()
    {
        I = this;  
        startCamRotX = camHolder.transform.localEulerAngles.x;
        startCamFOV = cam.fieldOfView;
        // One slot per frame; a held press must fill all 30 slots to count as a long press.
        lastTouches = new List<bool>(new bool[30]);
        // Replaces any rotation set in the scene with rotation 0 about the vertical axis.
        RotateCam(0);
    }


    public void Update()
    {
        // ManageGestures returns false in every case, so MoveAndTap runs each frame except while
        // the right mouse button is held.
        if (!ManageGestures() && !MouseGestures())
            MoveAndTap();
        // Moves 16 × deltaTime of the remaining distance each frame, which is about a quarter at
        // 60 frames per second.
        if (CanMove)
            transform.position = Vector3.Lerp(transform.position, Cursor.I.transform.position, Time.deltaTime * 16);
    }

    public void LateUpdate()
    {
        if (Input.GetMouseButtonUp(0))
            CanMove = true;
    }

    private void MoveAndTap()
    {
        // Multi-touch frames return before the window shifts, so a pinch neither advances nor
        // clears the press history.
        if (Input.touchCount > 1)
            return;


        // Drops the oldest frame; one entry is added below, which keeps the count at 30.
        lastTouches.RemoveAt(0);

        if (Input.GetMouseButton(0))
        {
            lastTouches.Add(true);
            
            Ray R = cam.ScreenPointToRay(Input.mousePosition);

            Debug.DrawRay(R.origin, R.direction*1000, Color.cyan);
            RaycastHit RH;

            // Only hits on groundLayer start or continue a drag.
            bool canDrag = Physics.Raycast(R, out RH, 1000, groundLayer.value);

            if (canDrag) 
            {
                Vector3 vectorMove = Vector3.zero;

                if (wasDraggingLastFrame)
                {

                    vectorMove = new Vector3(lastDragPos.x, 0, lastDragPos.z) - new Vector3(RH.point.x, 0, RH.point.z);

                    // Movement is applied only once the pointer is more than 5 units from where
                    // the press first hit the ground; after that, every frame moves the rig.
                    if (DragStarted || vectorMove.magnitude > 5)
                    {
                        DragStarted = true;
                        Debug.DrawLine(RH.point, lastDragPos, Color.red);
                        transform.root.Translate(vectorMove, Space.World);
                    }
                }

                // vectorMove is computed even before the drag starts, so this keeps lastDragPos at
                // the x and z of the first hit for the whole press. Moving the rig by that offset
                // brings the grabbed ground point back under the pointer.
                lastDragPos = RH.point+vectorMove;
                wasDraggingLastFrame = true;
            }
            else
            {
                wasDraggingLastFrame = false;
                DragStarted = false;
            }
        }
        else
        {
            lastTouches.Add(false);
            wasDraggingLastFrame = false;
            DragStarted = false;
        }
        // Press detection is suspended while dragging or while an object is being placed.
        if (!DragStarted && Placement.objectBeingPlaced == null)
        {
            // Long press: the button was down in all 30 frames of the window. The window is then
            // cleared, so the press fires once.
            if (lastTouches[0] && lastTouches[lastTouches.Count - 1])
            {
                bool wasAllEnabled = lastTouches.All((bool touch) => { return touch; });
                if (wasAllEnabled)
                {
                    Debug.Log("long press detected");
                    for (int i = 0; i < lastTouches.Count; i++)
                    {
                        lastTouches[i] = false; //set all to false
                    }
                    PickBuildings();
                }
            }
            else if (!lastTouches[0] && !lastTouches[lastTouches.Count - 1] )
            {
                // Short press: the button was down at some point but up at both ends of the
                // window. The window is cleared without any action.
                bool wasAnyPressed = lastTouches.Any((bool touch) => { return touch; });
                if(wasAnyPressed)
                {
                    for (int i = 0; i < lastTouches.Count; i++)
                    {
                        lastTouches[i] = false; //set all to false
                    }
                }
            }
        }
    }

    public void ZoomCam(float amount)
    {
        Vector3 newPos = cam.transform.localPosition;
        // Local z is negative and clamped to [-maxDist, -minDist]; a positive amount moves the
        // camera away.
        newPos.z = Mathf.Clamp(newPos.z - amount, -maxDist, -minDist);
        cam.transform.localPosition = newPos;



        // 0 at the closest distance and 1 at the farthest; with the defaults 37 and 77, z = -57
        // gives (57 - 37) / 40 = 0.5.
        float zoomLevel = (-newPos.z - minDist) / (maxDist - minDist);


        // Pitch is cameraMaxZoomAngle where the curve gives 0 and cameraMinZoomAngle where it
        // gives 1.
        cam.transform.parent.localRotation = Quaternion.AngleAxis(cameraMaxZoomAngle + (cameraMinZoomAngle - cameraMaxZoomAngle) * zoomAngleChangeCurve.Evaluate(zoomLevel), Vector3.right);
    }

    bool ManageGestures()
    {
        // Compares against the previous frame's touches, so a pinch starts acting on its second
        // frame with two touches.
        if (Input.touchCount == 2 && lastFrameTouches.Length == 2)
        {
            var touch_zero = Input.touches[0];
            var touch_one = Input.touches[1];

            // the screen positions of the current touches
            Vector2 screen1 = touch_zero.position;
            Vector2 screen2 = touch_one.position;

            // the distances between the touches
            float currentMagnitude = Vector2.Distance(screen1, screen2);
            float prevMagnitude = Vector2.Distance(lastFrameTouches[0].position, lastFrameTouches[1].position);

            // the amount the distance changes which determines the difference
            float difference = prevMagnitude - currentMagnitude;

            // Spreading fingers make difference negative, which ZoomCam turns into moving closer.
            ZoomCam(difference * 0.5f * zoomSensitivity);


            // Pinch to turn
            Vector2 v1 = Input.touches[0].position - Input.touches[1].position;
            Vector2 v2 = lastFrameTouches[0].position - lastFrameTouches[1].position;
            

            // Change of the angle between the two fingers, in radians, scaled by 100 before
            // rotating.
            float angleChange = Mathf.Atan2(v2.x, v2.y) - Mathf.Atan2(v1.x, v1.y);

            RotateCam(angleChange*100);
        }
        // Stored every frame, whatever the touch count.
        lastFrameTouches = Input.touches;
        return false;
    }

    public void RotateCam(float amount)
    {
        // rotY is kept within [0, 360); for example, 350 + 15 becomes 5.
        rotY += amount;

        while (rotY < 0) 
        {
            rotY += 360.0f;
        }
        while (rotY >= 360.0f) 
        {
            rotY -= 360.0f;
        }
        transform.rotation = Quaternion.AngleAxis(rotY, Vector3.up);

    }
    public void RotateCam(Quaternion rot)
    {
        // Does not update rotY, so the next RotateCam(float) call rebuilds the rotation from rotY
        // alone and replaces this one.
        transform.rotation *= rot;
    }

    bool MouseGestures()
    {
        // Zoom
        ZoomCam(Input.GetAxis("Mouse ScrollWheel")*-20.0f*zoomSensitivity);


        // Rotate
        if (Input.GetMouseButton(1))
        {
			// Returning true while the right button is held skips MoveAndTap for that frame.
			RotateCam(Input.GetAxis("Mouse X") * 3.0f);
            return true;

        }
        return false;
    }

	public void PickBuildings()
	{
        print("PICK!");
        // Picking is ignored while the UI is blocked or the building window is open.
        if (UIState.isBlocked ||
            (BuildingWindow.Window!=null && BuildingWindow.Window.gameObject.activeSelf))
        {
            Debug.Log("blocked ui");
            return;
        }
		Ray R = cam.ScreenPointToRay(Input.mousePosition);
        Debug.Log("raycasting scene for buildings");
        Debug.DrawRay(R.origin, R.direction*1000, Color.green);
        RaycastHit RH;
		// Raycasts all layers up to 1000 units; only a hit on an object carrying
		// BuildingPlacementHandler counts.
		if (Physics.Raycast(R, out RH, 1000))
		{
			var pickedBuilding = RH.collider.GetComponent<BuildingPlacementHandler>();
			if (pickedBuilding != null && Placement.objectBeingPlaced == null)
			{
                // Centres the rig on the building at ground height before placement mode starts.
                Vector3 newPos = pickedBuilding.transform.position;
                newPos.y = 0;
                transform.root.position = newPos;
				pickedBuilding.ModifyPlacement();
			}
		}

	}


    public float cameraMinZoomAngle;
    public float cameraMaxZoomAngle;
    public AnimationCurve zoomAngleChangeCurve;
}
