using UnityEngine;

public class Rotator : MonoBehaviour {

    public int eulerAnglesPerSecond = 180;

    // Update is called once per frame
    void Update () {
        // Spins around the vertical axis; with 180 degrees per second it makes one turn every 2
        // seconds.
        transform.Rotate(Vector3.down * eulerAnglesPerSecond * Time.deltaTime);
    }
}
