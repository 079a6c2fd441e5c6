using UnityEngine;

public class FadeOut : MonoBehaviour
{

    private float alphaLevel = 1;
    private float rotateSpeed = 50.0f;
    private Vector3 baseRotation;
    private float explosionTime;

    // Use this for initialization
    void Start()
    {

        // The int overload excludes the max, so each axis gets -1, 0 or 1.
        baseRotation = new Vector3(Random.Range(-1, 2), Random.Range(-1, 2), Random.Range(-1, 2));
        explosionTime = Time.time;
    }

    void FixedUpdate()
    {

        transform.RotateAround(transform.position, baseRotation, rotateSpeed * Time.deltaTime);

        if (Time.time - explosionTime > 1)
        {
            // Once fading starts, about 100 steps pass before removal.
            alphaLevel -= 0.01f;
            if (alphaLevel < 0)
            {
                //destroy the upper level parent
                GameObject upperParent = (gameObject.transform.parent.transform.parent).gameObject;
                if (upperParent != null)
                {
                    Destroy(upperParent);
                }
            }
        }
    }
}
