/*
 * Turns a tap into an orbit command for the rocket. On pointer down it raycasts through the touch,
 * and if the static outerRings object is hit, it records the hit's distance from
 * PlayerController.center. When that same pointer lifts, it calls MoveInOrbit if the distance is
 * under PlayerController.orbitRingRadius and MoveOutOrbit otherwise, including when the rings were
 * missed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NewOrbitControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private bool touched;
    private int pointerID;
    private bool planetTouched;
    private float touchDistance;

    public GameObject rocket;
    public static GameObject outerRings;

    // Start is called before the first frame update
    void Start()
    {

    }

    void Update()
    {

    }

    public void OnPointerDown(PointerEventData data)
    {
        // Only the first pointer is tracked, and others are ignored until it lifts.
        if (!touched)
        {
            touched = true;
            pointerID = data.pointerId;

            Ray ray = Camera.main.ScreenPointToRay(data.position);

            RaycastHit[] hits;
            hits = Physics.RaycastAll(ray);

            // Every collider along the ray is checked, and a later matching hit overwrites the
            // recorded distance.
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.gameObject == outerRings)
                {
                    planetTouched = true;
                    touchDistance = Vector3.Distance(PlayerController.center.position, hits[i].point);
                }
            }
        }
    }

    public void OnPointerUp(PointerEventData data)
    {
        // A release from an untracked pointer changes nothing.
        if (data.pointerId == pointerID)
        {
            touched = false;

            if (planetTouched)
            {
                if (touchDistance < PlayerController.orbitRingRadius)
                {
                    PlayerController pc;
                    pc = (PlayerController)rocket.GetComponent(typeof(PlayerController));
                    pc.MoveInOrbit();
                }
                else
                {
                    PlayerController pc;
                    pc = (PlayerController)rocket.GetComponent(typeof(PlayerController));
                    pc.MoveOutOrbit();
                }
            }
            else
            {
                PlayerController pc;
                pc = (PlayerController)rocket.GetComponent(typeof(PlayerController));
                pc.MoveOutOrbit();
            }

            // Reset so the next tap starts as a miss.
            planetTouched = false;
            touchDistance = 0f;
        }
    }
}
