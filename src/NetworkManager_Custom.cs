/*
 * Adds nothing to NetworkManager, so it behaves exactly like the base class.
 */
using UnityEngine.Networking;

public class NetworkManager_Custom : NetworkManager
{
   
}
