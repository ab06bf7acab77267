/*
 * Keeps its game object across scene loads. Each frame it checks whether keys Q through P were
 * pressed down.
 */
using UnityEngine;

public class DebugSceneShow : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Without this the object is destroyed on the next scene load. Unity applies it only to
        // root objects.
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, not while it is held.
        if (Input.GetKeyDown(KeyCode.Q))
        {
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
        }

        if (Input.GetKeyDown(KeyCode.T))
        {

        }

        if (Input.GetKeyDown(KeyCode.Y))
        {
        }

        if (Input.GetKeyDown(KeyCode.U))
        {
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
        }

        if (Input.GetKeyDown(KeyCode.O))
        {

        }

        if (Input.GetKeyDown(KeyCode.P))
        {

        }
    }
}
