/*
 * Drives a networked first-person player. Until the synced state reaches START, the local player
 * is pinned to its spawn point. After that, each physics step casts a short forward ray to find an
 * item to grab and, on a click at the door, opens the answer panel. Update turns mouse presses
 * into picking up and dropping items, which are carried at the Guide child. A clear, from the Q
 * key or from EndColl, saves the remaining time and loads the clear scene locally and, through a
 * server command and a client RPC, on every client.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityStandardAssets.Characters.FirstPerson;

public class Player : NetworkBehaviour {

    /// <summary>
    /// Set through Ready and StartPlay; FixedUpdate and Update gate all input on its value.
    /// </summary>
    [SyncVar]
    public State m_State;

    //集めるアイテム
    public Color color;
    public Transform guide;

    [SerializeField]
    private bool canHold;

    [SerializeField]
    private GameObject item;

    [SerializeField]
    private GameObject nearbyItem;

    // 開始位置
    private Vector3 mStartPosition;

    // A click seen in Update, kept for the next physics step's check of the door.
    private bool mClicked;

    public float maxReachDistanceInUnits = 2.0f; //the character will be able to reach 2 units ahead

    // サーバーでスポーン設定したときにクライアント側でも設定したかどうか
    public bool mSpawnOnClient = false;

    /// <summary>
    /// FixedUpdate compares with less-than, so this declared order matters: WAITINGSPAWNPLAYER and
    /// READY sort below START.
    /// </summary>
    public enum State {
        WAITINGSPAWNPLAYER = 0,
        READY,
        START,
        GAME_END,

        MAX,
    }
    public enum Color {
        Green = 0,
        Red,
    }

    // Use this for initialization
    void Start () {
        canHold = true;
        item = null;

        guide = transform.Find("Guide");

        // Only the owning client reports in; the command body runs on the server.
        if(isLocalPlayer) {
            CmdInitializeComplete();
        }

        mStartPosition = transform.position;
    }

    [Command]
    private void CmdInitializeComplete() {
        
        mSpawnOnClient = true;
    }

    void FixedUpdate() {
        if(!isLocalPlayer) {
            return;
        }
        if(m_State < State.START) {
            // Holds the player where Start found it, undoing any movement until the round starts.
            transform.position = mStartPosition;
            return;

        }

        Vector3 forward = transform.TransformDirection(Vector3.forward);
        RaycastHit hit;
        // Cleared every physics step, so an item counts as nearby only while the ray keeps hitting
        // it.
        nearbyItem = null;
        // The ray starts at the player's origin, and only the first collider hit is tested, so
        // anything behind another collider is not seen.
        if (Physics.Raycast(transform.position, forward, out hit, this.maxReachDistanceInUnits))
        {
            if (hit.collider.gameObject.CompareTag("Item"))
            {
                nearbyItem = hit.collider.gameObject;
            }

            // The door is matched by object name and reacts only if a click was recorded since the
            // last physics step; 2 is passed as the question id.
            if (hit.collider.gameObject.name == "Door" && mClicked)
            {
                GameObject[] inputManager = GameObject.FindGameObjectsWithTag("Manager");
                foreach (GameObject m in inputManager)
                {
                    if(m.name == "InputModeManager")
                    {
                        m.GetComponent<QuestionInputManager>().ActionStart(2);
                    }
                }
            }
        }
        // Cleared after every physics step, hit or not, so an old click is never replayed against
        // the door later.
        mClicked = false;
    }

    void Update() {
        if(!isLocalPlayer) {
            return;
        }
        if (m_State != State.START) return;

        if (Input.GetMouseButtonDown(0))
        {
            // Stored here because clicks are read per frame, while the door check runs in
            // FixedUpdate.
            mClicked = true;
        }

		// Pressing the button takes whatever item the ray found at the last physics step; releasing
		// it drops the held item.
		if (!item && Input.GetMouseButtonDown(0))
        {
            // nearbyItem may be null, so Pickup does nothing, yet canHold still stays false until
            // the button is released.
            item = nearbyItem;
            canHold = false;
            Pickup();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Drop();
            canHold = true;
        }

        if (!canHold && item)
        {
            // Re-snaps the held item to the guide every frame while the button is down.
            item.transform.position = guide.position;
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            // Turns off this player's camera and movement before the clear scene loads.
            transform.Find("FirstPersonCharacter").GetComponent<Camera>().enabled = false;
            GetComponent<FirstPersonController>().enabled = false;

            GameClear();
            CmdGameClear();

			// Stores the whole seconds left on the shared clock, with the fraction dropped;
			// ResultManager shows this key.
			PlayerPrefs.SetInt("ClearTime", (int)GameManager.GetInstance().GetGameTime());
        }

    }

    /// <summary>
    /// Called by QuestionInputManager for each player on a correct answer; this is the same clear
    /// path as the Q key, but the camera and controller are left on.
    /// </summary>
    public void EndColl() {
        GameClear();
        CmdGameClear();

        PlayerPrefs.SetInt("ClearTime", (int)GameManager.GetInstance().GetGameTime());
    }

    private void GameClear() {
        SceneManager.LoadScene("GameClearScene");
    }

    //gameclearをする
    [Command]
    private void CmdGameClear()
    {
        // Runs on the server and sends the clear to every client, so each one loads the clear
        // scene.
        RpcGameClear();
    }

    [ClientRpc]
    private void RpcGameClear() {
        GameClear();
    }

    public void Ready()
    {
        m_State = State.READY;
    }

    public void StartPlay()
    {
        m_State = State.START;
    }

    void Pickup()
    {
        if (!item) return;
        // Gravity is turned off and the item is parented to the guide, so it follows the player
        // instead of falling.
        item.GetComponent<Rigidbody>().useGravity = false;
        item.transform.SetParent(guide);
        item.transform.localRotation = transform.rotation;
        item.transform.position = guide.position;
    }

    void Drop()
    {
        if (!item) return;
        item.GetComponent<Rigidbody>().useGravity = true;
        item = null;
        // Detaches the guide's first child rather than the stored item, so the held item has to be
        // that child.
        guide.GetChild(0).parent = null;
    }
}
