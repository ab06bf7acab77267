/*
 * Spins two child transforms, RandProN and RandProW, in opposite directions while shown.
 * DisplayRand and HideRand switch both the spinning and the children's active state.
 */
using UnityEngine;

public class HandleRandPro : MonoBehaviour {

    private Transform rpN;
    private Transform rpW;
    private bool Display = true;

    // Use this for initialization
    public void StartEx()
    {
        // StartEx must run before DisplayRand or HideRand, which use both children directly.
        rpN = transform.FindChild("RandProN");
        rpW = transform.FindChild("RandProW");
    }

    // Update is called once per frame
    void Update()
    {
        if (Display)
        {
            if (rpW != null)
            {
                // Turns 10 degrees per second around the local z axis; rpN turns the opposite way.
                rpW.Rotate(Vector3.forward * Time.deltaTime * 10f);
            }
            if (rpN != null)
            {
                rpN.Rotate(-Vector3.forward * Time.deltaTime * 10f);
            }
        }
    }

    public void DisplayRand()
    {
        Display = true;
        rpW.gameObject.SetActive(true);
        rpN.gameObject.SetActive(true);
    }

    public void HideRand()
    {
        Display = false;
        rpW.gameObject.SetActive(false);
        rpN.gameObject.SetActive(false);
    }

}
