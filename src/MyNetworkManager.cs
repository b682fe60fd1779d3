/*
 * On each client scene change, this marks the client ready and requests a player, sending the
 * number stored in PlayerPrefs, which defaults to 1. The server reads that number back and places
 * the player at the object tagged StartPosition, moving player 2 by 2.5 units along negative x. It
 * then spawns the prefab, colours it red and registers it for the connection. PlayerInfoMessage is
 * the payload that both sides serialize.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MyNetworkManager : NetworkManager
{
    // クライアントが起動した時に呼ばれる
    void AddPlayer(NetworkConnection conn)
    {
        PlayerInfoMessage playerInfoMessage = new PlayerInfoMessage();
        // Run Clientで起動されたものには1を持たせる
        // Run Client2で起動されたものには2を持たせる
        playerInfoMessage.playerNumber = PlayerPrefs.GetInt("PlayerNumber",1);

        // The 0 is the playerControllerId that the server receives in OnServerAddPlayer and passes
        // on to AddPlayerForConnection.
        ClientScene.AddPlayer(
            conn,
            0, // ClientScene.AddPlayerが呼ばれたタイミングと次のOnServerAddPlayerが呼ばれたタイミングにおいて検証されるシーケンス番号、そんなに気にしなくていいかも
            playerInfoMessage);
    }

    // クライアントが起動した時の前に呼ばれる
    public override void OnClientSceneChanged(NetworkConnection conn)
    {
        // ClientSceneオブジェクトにconnを設定する
        ClientScene.Ready(conn);

        // クライアントのプレイヤーを作成する
        AddPlayer(conn);
    }

    // クライアントのOnClientSceneChangedからAddPlayerした時に呼ばれる
    // 発行するにはExtraMessageReader引数のExtraMessageっていう最後に付け加えたメッセージを読み取るMessage Readerが必要
    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId, NetworkReader extraMessageReader)
    {
        PlayerInfoMessage playerInfoMessage = extraMessageReader.ReadMessage<PlayerInfoMessage>();

        // 見つけてきたプレイヤーの出現場所
        Vector3 startPosition = GameObject.FindGameObjectWithTag("StartPosition").transform.position;

        // どのプレイヤーから起動されたかによってずらす
        if(playerInfoMessage.playerNumber == 2)
        {
            // For example, a start position of (10, 0, 5) becomes (7.5, 0, 5) for player 2, while
            // any other number keeps the tagged position.
            startPosition += new Vector3(-2.5f,0.0f,0.0f);
        }
        else
        {
            
        }

        // インスタンス生成
        GameObject player = Instantiate(
          base.playerPrefab,
          startPosition,
          Quaternion.identity );

        // Every player spawned here is set to Red, whatever its number.
        Player playerComponent = player.GetComponent<Player>();

        // プレイヤーの色を変える
        playerComponent.color = Player.Color.Red;

        // NetworkServerにサーバー側から作られた作ったこのオブジェクトを処理してという依頼を出し
        // プレイヤーオブジェクトを返す
        // 作ったオブジェクトをネットワークで使えるようにNetworkServerに登録しといて
        // で、他の人が入ってきたときに作ったやつを立ち上げて(OnStartAuthority)処理を開始して
        NetworkServer.AddPlayerForConnection(conn,player,playerControllerId);
    }

    /// <summary>
    /// Serialize and Deserialize must write and read the same fields in the same order, which here
    /// is one packed integer.
    /// </summary>
    private class PlayerInfoMessage : MessageBase
    {
        // どのプレイヤーから起動されたか
        public int playerNumber;

        // メッセージの送られる前と送られた後に呼ばれる
        public override void Serialize(NetworkWriter writer)
        {
            //圧縮された状態でデータを書き込む
            //データの同期
            writer.WritePackedUInt32((uint)playerNumber);
        }

        // メッセージの送られる前と送られた後に呼ばれる
        public override void Deserialize(NetworkReader reader)
        {
            // 圧縮されたデータを読み取る
            playerNumber = (int)reader.ReadPackedUInt32();
        }
    }
}
