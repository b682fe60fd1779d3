// Stand-in for the Standard Assets first-person character: while enabled it walks its object with
// W/S (forward, back) and A/D (sideways) held. No looking, jumping, sound or physics.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson;

public class FirstPersonController : MonoBehaviour
{
    private const float WalkSpeed = 5f;

    private void Update()
    {
        var step = new Vector3(Axis(KeyCode.D, KeyCode.A), 0, Axis(KeyCode.W, KeyCode.S));
        transform.position += transform.TransformDirection(step) * (WalkSpeed * Time.deltaTime);
    }

    private static float Axis(KeyCode plus, KeyCode minus) => (Input.GetKey(plus) ? 1 : 0) - (Input.GetKey(minus) ? 1 : 0);
}
