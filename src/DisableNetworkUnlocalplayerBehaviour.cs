/*
 * Turns off the listed behaviours on every player copy this client does not own, and makes them
 * follow window focus on the local player.
 */
using UnityEngine;
using UnityEngine.Networking;

public class DisableNetworkUnlocalplayerBehaviour : NetworkBehaviour
{
    [SerializeField]
    private Behaviour[] behaviours;

    void Start()
    {
        if(!isLocalPlayer)
        {
            foreach(Behaviour script in behaviours)
            {
                script.enabled = false;
            }
        }
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if(isLocalPlayer)
        {
            foreach (Behaviour script in behaviours)
            {
                script.enabled = focusStatus;
            }
        }
    }
}
