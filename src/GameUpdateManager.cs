using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class GameUpdateManager : NetworkBehaviour
{
    /// <summary>
    /// Flow: WAITINGSPAWNPLAYER until both players are spawned, then READY for one second, then
    /// START.
    /// </summary>
    public enum State
    {
        WAITINGSPAWNPLAYER,
        READY,
        START,
        GAME_END,
        MAX,
    }

    /// <summary>
    /// Starts at WAITINGSPAWNPLAYER; the server sets READY as it sends RpcReady, which sets READY
    /// and then START on each client.
    /// </summary>
    private State mState;

    [SerializeField]
    private GameObject mMatchingWindow;

    // Use this for initialization
    void Start ()
    {
        //  1P side hiding target object is displayed and Hides any other object.
        GameObject[] visibleKeys = new GameObject[0];    
        GameObject[] hideKeys = new GameObject[0];        

        // This client's own player decides which keys stay visible; while it has not spawned yet
        // there is none, and every key stays as the scene has it.
        Player player = null;
        foreach (Player p in FindObjectsOfType<Player>())
        {
            if (p.isLocalPlayer)
            {
                player = p;
            }
        }
        
        // 1P visible key off
        switch (player?.color)
        {
            case Player.Color.Green:
                visibleKeys = GameObject.FindGameObjectsWithTag("Green");
                hideKeys    = GameObject.FindGameObjectsWithTag("Red");
                break;
            case Player.Color.Red:
                visibleKeys = GameObject.FindGameObjectsWithTag("Red");
                hideKeys    = GameObject.FindGameObjectsWithTag("Green");
                break;
        }

        // Hides key on screen for the opposite client
        SetKeysVisible(visibleKeys, true);
        SetKeysVisible(hideKeys, false);

        // The match starts with a new clock; the game stays stopped until Ready finishes on this
        // client.
        GameManager.NewGame();
        GameManager.GetInstance().GameStop(true);
    }

    void Update()
    {
        // This runs on every client, so each one hides its own matching window once READY.
        if(mState == State.READY)
        {
            mMatchingWindow.SetActive(false);
        }

        // Run only on a server side
        if (!isServer)
        {
            return;
        }


        switch (mState)
        {
            case State.WAITINGSPAWNPLAYER:
                
                // Checked every frame; RpcReady is sent once, as the server then leaves
                // WAITINGSPAWNPLAYER.
                if (AreAllPlayersReady())
                {
                    //  It calls function of a client side from a server side. 
                    RpcReady();   
                    mState = State.READY;
                }
                else
                {
                }
                break;

            case State.READY:

                
                break;

            case State.START:
   
                break;

            case State.GAME_END:

                break;
        }
    }

    private bool AreAllPlayersReady()
    {
        // Exactly two connection slots are required. Null slots still count towards the two but
        // are skipped below.
        if( NetworkServer.connections.Count != 2)
        {
            return false;
        }    

        foreach (NetworkConnection conn in NetworkServer.connections)
        {
            if (conn == null)
            {
                continue;
            }

            // Checks if NetworkClient has a ready connection.
            if (conn.isReady == false)
            {
                return false;
            }

            // If the count of spawned player is 0, conditions are not met.
            if(conn.playerControllers.Count == 0)
            {
                return false;
            }

            // If the count of spawned player is 0, conditions are not met.
            if (conn.playerControllers[0].gameObject == null)
            {
                return false;
            }

            // Checks if it received the spawn request from the client
            Player player = conn.playerControllers[0].gameObject.GetComponent<Player>();

            // The match cannot start until every player has mSpawnOnClient set on the server.
            if(player.mSpawnOnClient == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Sent by the server and run on every client, including the host.
    /// </summary>
    [ClientRpc]
    void RpcReady()
    {
        StartCoroutine(Ready());
    }


    IEnumerator Ready()
    {
        mState = State.READY;

        foreach (Player p in FindObjectsOfType<Player>())
        {
            // It activates the screen equal to ready on a client side. 
            p.Ready();
        }

        // A one-second gap between READY and START.
        yield return new WaitForSeconds(1.0f);

        mState = State.START;
       
        foreach(Player p in FindObjectsOfType<Player>())
        {
            // Players not in READY by now are not started.
            if(p.m_State == Player.State.READY)
            {
              
               p.StartPlay();
            }
        }
       
        // It makes a game starts.
        GameManager.GetInstance().GameStop(false);

        yield return new WaitForSeconds(1.0f);
    }


    // Hides on screen key of the opposite client
    void SetKeysVisible(GameObject[] keys, bool visibility)
    {
        // keys must not be null; an empty array changes nothing.
        foreach (GameObject keyObject in keys)
        {
            keyObject.SetActive(visibility);
        }
    }
}
