/*
 * Drives the demo scenes through Play's Run and Type, which start a scene and feed it held keys,
 * waits, clicks and mouse presses. Each test then checks where objects ended up, what they are
 * parented to, or which scene is loaded. Later Type calls continue the same run, so their timings
 * add to the earlier ones.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

public class DemoTests : Play
{
    private static Transform Guide => Find("Guide").transform;

    [Fact]
    public void DemoClickLoadsGameScene()
    {
        Run("DemoScene", "click");
        Assert.Equal("GameScene", Scene);
    }

    [Fact]
    public void DoorOpensWhileThePlayerIsInItsFrame()
    {
        Run("GameScene", "hold W", "wait 1.4", "release W", "wait 1.2");
        Transform door = Find("Door").transform;
        // Walking forward 1.4 s puts the player inside the door's frame, and the door then stands
        // open at x 1, z 8.5, turned 90 degrees. Backing out and waiting returns it to x 0, z 8
        // with no turn.
        Assert.Equal((1f, 8.5f, 90f), (door.position.x, door.position.z, door.rotation.eulerAngles.y));
        Type("hold S", "wait 0.5", "release S", "wait 1.2");
        Assert.Equal((0f, 8f, 0f), (door.position.x, door.position.z, door.rotation.eulerAngles.y));
    }

    [Fact]
    public void ClickHoldsTheItemInReachAndTheNextDropsIt()
    {
        Run("GameScene", "click", "hold A", "wait 1", "release A");
        Transform item = Find("Item").transform;
        // The first click comes before the player has moved close enough to reach the item, so the
        // item stays loose.
        Assert.Null(item.parent);
        Type("click", "hold S", "wait 0.2", "release S");
        Assert.Equal(Guide, item.parent);
        Assert.Equal(Guide.position.z, item.position.z);
        Assert.False(item.GetComponent<Rigidbody>().useGravity);
        Type("click");
        Assert.True(item.parent == null && item.GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void MouseCarriesTheItemInViewUntilLetGo()
    {
        Run("GameScene", "hold D", "wait 1.2", "release D", "mouse down");
        Transform box = Find("Box").transform;
        Assert.Equal(Guide, box.parent);
        Assert.Equal(Guide.position.z, box.position.z);
        Assert.False(box.GetComponent<Rigidbody>().useGravity);
        Type("mouse up");
        Assert.True(box.parent == null && box.GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void NoteShowsWhileHeldAndStopsThePlayer()
    {
        Run("GameScene", "hold S", "wait 0.9", "release S", "mouse down", "hold W", "wait 0.5");
        Transform player = Find("Player").transform;
        Assert.Equal("note", Find("Popup").GetComponent<Image>().sprite.name);
        // Holding W for 0.5 s while the note is shown leaves the player at z −4.6, to two
        // decimals.
        Assert.Equal(-4.6f, player.position.z, 2);
        Type("release W", "mouse up");
        Assert.Null(Find("Popup"));
        Assert.True(player.GetComponent<FirstPersonController>().enabled);

        Type("mouse down");
        player.position = Vector3.zero;
        // The short wait lets a frame pass after the player is moved to the origin. The mouse
        // press from there is out of reach, so no popup appears.
        Type("wait 0.02");
        Assert.Null(Find("Popup"));
    }

    [Fact]
    public void RotatorSpinsHalfATurnASecond()
    {
        Run("GameScene", "wait 0.5");
        // At 180 degrees a second, 0.5 s adds a quarter turn. eulerAngles.y reads back in the
        // 0–360 range, and the spinner ends that quarter turn at 270.
        Assert.Equal(270f, Find("Spinner").transform.rotation.eulerAngles.y, 1);
    }
}
