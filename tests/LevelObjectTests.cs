/*
 * Each test opens level 1 through Play, mostly without tapping the tab, places pool objects with
 * Spawn at chosen positions with slash-separated attributes, then taps to start play and checks
 * positions, colliders and colours after timed waits. A second tap usually jumps the player toward
 * the placed object. Resets go through LevelController.ResetLevel followed by a 1.1 s wait and the
 * tab tap, or through PoolController.ResetObject, and the checks after them expect each object's
 * spawn state again.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The map objects, the pool and the map loader, placed in level 1 as LevelController places them.
public class LevelObjectTests : GameTest
{
    [Fact]
    public void Blink_FadesThenHidesItsColliderForTheRestOfTheCycle()
    {
        Play(1, tab: false);
        Transform blink = Spawn("blink", 20, 2, "2/3");
        // With tab false this tap is the tab tap that starts play, so the waits below count from
        // here.
        Run("tap");
        tk2dSprite sprite = blink.GetComponent<tk2dSprite>();
        BoxCollider2D box = blink.GetComponent<BoxCollider2D>();

        Run("wait 1");
        Assert.InRange(sprite.color.a, 0.45f, 0.55f);
        Run("wait 1.5");
        Assert.False(box.enabled);
        Run("wait 0.6");
        Assert.True(box.enabled);
        Assert.True(sprite.color.a > 0.85f);
    }

    [Fact]
    public void MoveGroundAndMovingObject_StartMovingWhenTheStarterReachesThem()
    {
        Play(1, tab: false);
        Transform ground = Spawn("moveGround", 18, 5, "up/2");
        Transform mover = Spawn("movingObject", 20, 5, "left/4/turn");
        // The turn field gives the mover a 180 degree rotation as soon as it is placed.
        Assert.Equal(180, mover.rotation.eulerAngles.z);
        Run("tap");
        Run("wait 1");
        // Play alone leaves the ground still; movement waits until after the jump tap.
        Assert.Equal(5, ground.position.y);

        Run("tap");
        Run("wait 0.8");
        Assert.True(ground.position.y > 5.3f, "y " + ground.position.y);
        Assert.True(mover.position.x < 19.5f, "x " + mover.position.x);
        Run("wait 2");
        // The mover stops near x 16, 4 units left of its start at 20, matching the 4 in its
        // attribute.
        Assert.InRange(mover.position.x, 15.9f, 16.05f);

        LevelController.instance.ResetLevel();
        Run("wait 1.1");
        Run("tap");
        Assert.Equal(new Vector2(18, 5), (Vector2)ground.position);
        Assert.Equal(new Vector2(20, 5), (Vector2)mover.position);
    }

    [Fact]
    public void ResizeBlock_GrowsFromItsAnchorAndItsColliderFollows()
    {
        Play(1, tab: false);
        tk2dSlicedSprite center = Spawn("resizeBlock", 22, 3, "center/2").GetComponent<tk2dSlicedSprite>();
        tk2dSlicedSprite left = Spawn("resizeBlock", 26, 3, "left/1").GetComponent<tk2dSlicedSprite>();
        Run("tap");
        Run("wait 1");

        // From 32 pixels the center block grows to about 110 in a second.
        Assert.InRange(center.dimensions.x, 105, 115);
        BoxCollider2D box = center.GetComponent<BoxCollider2D>();
        // The collider follows at 32 pixels a unit, so a width of 110 gives about 3.44 units, and
        // the centre anchor keeps the offset 0.
        Assert.Equal(center.dimensions.x / 32, box.size.x, 3);
        Assert.Equal(0, box.offset.x);
        BoxCollider2D leftBox = left.GetComponent<BoxCollider2D>();
        Assert.Equal(-leftBox.size.x / 2, leftBox.offset.x, 3);

        PoolController.instance.ResetObject();
        // ResetObject returns the sliced size to 32 by 32.
        Assert.Equal(new Vector2(32, 32), center.dimensions);
    }

    [Fact]
    public void DropBlock_DropsOntoWhatLiesBelowAfterThePlayerTouchesIt()
    {
        Play(1, tab: false);
        // The block sits at the player's ground height, so the jump tap lands the player on it.
        Transform block = Spawn("dropBlock", 5.5f, -0.5f);
        Run("tap");
        Run("tap");
        Run("wait 1.5");
        Assert.Equal(-1.5f, block.position.y, 3);

        LevelController.instance.ResetLevel();
        Run("wait 1.1");
        Assert.Equal(-0.5f, block.position.y);
    }

    [Fact]
    public void OnceGround_SinksForThreeSecondsAfterThePlayerTouchesIt()
    {
        Play(1, tab: false);
        Transform ground = Spawn("onceGround", 5.5f, -0.5f);
        Run("tap");
        Run("tap");
        Run("wait 4");
        float sunk = ground.position.y;
        // Four seconds on, the ground has sunk about nine units, and a second later it has not
        // moved further.
        Assert.InRange(sunk, -9.7f, -9f);
        Run("wait 1");
        Assert.Equal(sunk, ground.position.y);
    }

    [Theory]
    [InlineData("brokenBlock")]
    [InlineData("mover")]
    public void BrokenBlockAndMover_GoToTheOriginWhenThePlayerLeaves_AndBackOnReset(string name)
    {
        Play(1, tab: false);
        Transform block = Spawn(name, 5, -0.5f);
        Run("tap");
        Run("tap");
        Assert.Equal(new Vector2(5, -0.5f), (Vector2)block.position);

        // The player lands on it, slides off its end and leaves it.
        Run("wait 1.2");
        // Leaving the block sends it to the world origin, not back to its spawn point.
        Assert.Equal(Vector3.zero, block.position);
        LevelController.instance.ResetLevel();
        Run("wait 1.1");
        Assert.Equal(new Vector2(5, -0.5f), (Vector2)block.position);
    }

    [Fact]
    public void LineBlock_TurnsWhenTriggeredWithItsPointer()
    {
        Play(1);
        Transform line = Spawn("lineBlock", 21, 3, "96/32/1");
        // The first two fields size the collider in pixels, 96 by 32 giving 3 by 1 units; the
        // third is compared with the trigger's pointer.
        Assert.Equal(new Vector2(3, 1), line.GetComponent<BoxCollider2D>().size);

        // Pointer 2 does not match the block's 1, so it stays at 0 degrees; pointer 1 turns it 90
        // within 50 frames.
        PoolController.instance.StartTriggerBlock("lineBlock", "2");
        Frames(50);
        Assert.Equal(0, line.rotation.eulerAngles.z);
        PoolController.instance.StartTriggerBlock("lineBlock", "1");
        Frames(50);
        Assert.Equal(90, line.rotation.eulerAngles.z, 3);

        PoolController.instance.ResetObject();
        Assert.Equal(0, line.rotation.eulerAngles.z);
    }

    [Fact]
    public void Bullet_FliesLeftHidesAfterThreeSecondsAndKillsOnContact()
    {
        Play(1);
        // Play here taps the tab, so play is on; y 8 keeps this bullet clear of the player.
        Transform high = Spawn("bullet", 6, 8);
        Run("wait 1");
        // One second takes it from x 6 to about 1, five units a second to the left.
        Assert.Equal(1, high.position.x, 1);
        Run("wait 1.9");
        Assert.True(high.gameObject.activeSelf);
        Run("wait 0.2");
        Assert.False(high.gameObject.activeSelf);

        // Spawn takes the first inactive bullet, possibly the one just hidden; at the player's
        // height it ends play within 1.2 s.
        Spawn("bullet", 6, -0.5f);
        Assert.Contains("play=off", Run("wait 1.2"));
    }

    [Fact]
    public void FinishSwitch_PulsesSpinsAndStopsTheCameraASecondAfterTheStarterReachesIt()
    {
        Play(1, tab: false);
        Transform finish = GameObject.Find("finishSwitch").transform;
        finish.position = new Vector3(19, -0.5f, 0);
        Run("tap");
        // The first tap starts play; the angle taken then shows the switch has turned half a
        // second after the jump tap.
        float angle = finish.rotation.eulerAngles.z;
        Run("tap");
        Run("wait 0.5");
        Assert.True(Camera.main.GetComponent<CameraFollow>().enabled);
        Assert.NotEqual(angle, finish.rotation.eulerAngles.z);

        Run("wait 1.5");
        // Two seconds after the jump tap the camera has stopped following, and the pulsing
        // switch's scale lies between 0.75 and 1.85.
        Assert.False(Camera.main.GetComponent<CameraFollow>().enabled);
        Assert.InRange(finish.localScale.x, 0.75f, 1.85f);
    }

    [Fact]
    public void BottomGround_SizesItsColliderFromTheAttribute()
    {
        Play(1);
        Transform ground = Spawn("bottomGround", 30, 0, "64/96");

        // The attribute's 64 by 96 pixels become a 2 by 3 unit trigger, and GetColliderSize
        // returns the text as given.
        Assert.Equal(new Vector2(2, 3), ground.GetComponent<BoxCollider2D>().size);
        Assert.True(ground.GetComponent<BoxCollider2D>().isTrigger);
        Assert.Equal("64/96", ground.GetComponent<BottomGround>().GetColliderSize());
    }

    [Fact]
    public void Pool_SpawnsUntilFull_DespawnsAndShowsTheDiedEffect()
    {
        Play(1, tab: false);
        ObjectPool pool = PoolController.instance.GetComponent<ObjectPool>();
        string[] decos = { "deco_1", "deco_2", "deco_3", "deco_4", "deco_5", "deco_6" };
        for (int i = 0; i < 6; i++)
        {
            // The deco pool holds six objects, each showing one of six sprites, so a seventh Spawn
            // returns null.
            Assert.Contains(Spawn("deco", i, 3).GetComponent<tk2dSprite>().spriteName, decos);
        }
        Assert.Null(pool.Spawn("deco", Vector3.zero));
        // A map asking for one more than the pool holds still loads.
        PoolController.instance.UsePoolObject(new TransInfor("deco", Vector3.zero, "NONRESET", ""));

        // DeSpawn hides decos and the player object alike, which frees the deco pool for a new
        // spawn.
        PoolController.instance.DeSpawn();
        Assert.All(pool.GetObjects("deco").Concat(pool.GetObjects("player")), t => Assert.False(t.gameObject.activeSelf));
        Assert.NotNull(pool.Spawn("deco", Vector3.zero));

        PoolController.instance.UseEffectObject("diedEffect", new Vector3(3, 4, 0));
        Transform effect = pool.GetObjects("diedEffect")[0];
        Assert.True(effect.gameObject.activeSelf);
        Assert.Equal(new Vector2(3, 4), (Vector2)effect.position);
        PoolController.instance.StopEffectObject("diedEffect");
        Assert.False(effect.gameObject.activeSelf);
    }

    [Fact]
    public void MapLoader_ReadsFieldsInAnyOrder_LeavingMissingOnesEmptyOrZero()
    {
        Play(1, tab: false);
        // The map file is written where ReadNextXmlFile finds maps and is named there without its
        // extension.
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Maps", "any-order.xml");
        File.WriteAllText(file, "<?xml version=\"1.0\"?><OBJECTS><obj><attribute>2/3</attribute><y>1.5</y><tag>T</tag><Name>blink</Name>"
            + "<z>2</z></obj><obj><x>4</x></obj></OBJECTS>");
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            var map = LevelController.instance.GetComponent<MapLoader>().ReadNextXmlFile("any-order");

            Assert.Equal("blink T 2/3", map[0].GetName + " " + map[0].GetTag + " " + map[0].GetAttribute);
            Assert.Equal(new Vector3(0, 1.5f, 2), map[0].GetPosition);
            // Missing text fields come back empty, so the three joined with spaces give two
            // spaces; missing coordinates are 0.
            Assert.Equal("  ", map[1].GetName + " " + map[1].GetTag + " " + map[1].GetAttribute);
            Assert.Equal(new Vector3(4, 0, 0), map[1].GetPosition);

            // On a device whose locale writes "1,5".
            CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            // With a comma for decimals and a dot for groups, a parse bound to this culture would
            // read 1.5 as 15, so the value must still come back 1.5.
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = comma;
            Assert.Equal(new Vector3(0, 1.5f, 2), LevelController.instance.GetComponent<MapLoader>().ReadNextXmlFile("any-order")[0].GetPosition);
        }
        finally
        {
            // The culture and the file are restored even on failure, since later tests share the
            // process and the maps folder.
            CultureInfo.CurrentCulture = culture;
            File.Delete(file);
        }
    }
}
