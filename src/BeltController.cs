/*
 * Drifts a belt of child asteroids sideways while the game runs and removes it with its children,
 * either two seconds after DestroyMe or at once on game restart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BeltController : MonoBehaviour
{

    Vector3 currentPos;
    GameObject gameController;
    float movementDir = 1;
    float movementSpeed = 0.005f;

    // Use this for initialization
    void Start()
    {
        GameController.RestartGame += new GameController.GameRestart(Reset);
        currentPos = transform.position;
        // A value of 0.5 or less flips the drift to negative x, so each direction is picked about
        // half the time.
        float randDir = UnityEngine.Random.value;
        if (randDir <= 0.5)
        {
            movementDir = -1;
        }
    }

    void FixedUpdate()
    {
        if (GameController.gameStarted)
        {
            // Moves 0.005 units along x per physics step, about 0.25 units per second at Unity's
            // default 0.02-second fixed step.
            transform.position = new Vector3(currentPos.x + (movementDir * movementSpeed), currentPos.y, currentPos.z);
            currentPos = transform.position;
        }
    }

    public void DestroyMe()
    {
        StartCoroutine(CountdownToChildRemoval());
    }

    IEnumerator CountdownToChildRemoval()
    {
        yield return new WaitForSeconds(2.0f);

        // The child count is read once; Destroy is deferred to the end of the frame, so children
        // keep their indexes while the loop calls SilentRemoval on each.
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            GameObject objChild = transform.GetChild(i).gameObject;
            AsteroidController script = (AsteroidController)objChild.GetComponent(typeof(AsteroidController));
            script.SilentRemoval();
        }
        GameController.RestartGame -= new GameController.GameRestart(Reset);
        Destroy(gameObject);
    }

    void Reset()
    {
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; ++i){
            GameObject objChild = transform.GetChild(i).gameObject;
            AsteroidController script = (AsteroidController)objChild.GetComponent(typeof(AsteroidController));
            script.SilentRemoval();
        }
        GameController.RestartGame -= new GameController.GameRestart(Reset);
        Destroy(gameObject);
    }
}
