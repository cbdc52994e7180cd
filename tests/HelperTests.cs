/*
 * Exercises small game helpers: animation dispatch to an Animator or to legacy named actions,
 * breakable objects, batched prefab placement, and the lock-on point taken from a transform's
 * bounds and projected onto a canvas.
 */
using Invector;
using UnityEngine;
using Xunit;

public class HelperTests : Play
{
    [Fact]
    public void AnimationHelperReachesTheAnimatorOrRunsTheLegacyAction()
    {
        AnimationsHelper helper = Find<AnimationsHelper>("AnimatedMob");
        helper.SetBool("moveForward", true);
        helper.SetTrigger("attack");
        Assert.True(helper.animator.GetBool("moveForward"));
        // The trigger is read back with GetBool, which is true while a trigger is set.
        Assert.True(helper.animator.GetBool("attack"));
        AnimationsHelper legacy = Find<AnimationsHelper>("LegacyChest");
        Assert.Equal("closed", legacy.currentAction.name);
        // Without an Animator the trigger name picks the action of that name; for the chest this
        // also moves it into OPENS and plays the clip at speed 2.
        legacy.SetTrigger("open");
        Assert.Equal(ChestState.OPENS, Find<Chest>("LegacyChest").state);
        Assert.Equal("open", legacy.currentAction.name);
        Assert.True(legacy.animation.IsPlaying("open"));
        Assert.Equal(2f, legacy.animation["open"].speed);
        CharacterAction shake = new CharacterAction { name = "shake", animationName = "shake", interrupt = true,
            events = new[] { new CharacterAction.AnimationEvent { functionName = "Shake" } } };
        // The first two actions are kept and the new one is appended, so "shake" can only be found
        // through the replaced array.
        legacy.actions = new[] { legacy.actions[0], legacy.actions[1], shake };
        legacy.SetTrigger("shake");
        // Starting the action fills in the event's target with the animation's GameObject.
        Assert.Equal(legacy.animation.gameObject, shake.events[0].go);
        Assert.True(legacy.animation.IsPlaying("shake"));
    }

    [Fact]
    public void BreakingHitFreesTheBodyAndRemovesItAfterAMinute()
    {
        Breakeable crate = Find<Breakeable>("Crate");
        crate.Break(new Vector3(500, 0, 0), 0.5f);
        // The first hit leaves the crate whole; only the second gives it a Rigidbody.
        Assert.Null(crate.GetComponent<Rigidbody>());
        crate.Break(new Vector3(500, 0, 0), 0.5f);
        Rigidbody body = crate.GetComponent<Rigidbody>();
        Assert.Equal(new Vector3(5, 0, 0), body.velocity);
        Assert.Equal(RigidbodyConstraints.None, body.constraints);
        // A destroyed Unity object converts to false, so the crate must live past 59 seconds and
        // be gone by 60.1.
        Run("wait 59");
        Assert.True(crate);
        Run("wait 1.1");
        Assert.False(crate);
    }

    [Fact]
    public void PrefabsArePlacedOnEveryPointInBatches()
    {
        Run("scene 1");
        Assert.Empty(Active("Tree(Clone)"));
        Run("wait 0.1");
        // Two trees are placed every 0.1 seconds until all five points are used: 2, then 4, then
        // 5.
        Assert.Equal(2, Active("Tree(Clone)").Length);
        Run("wait 0.1");
        Assert.Equal(4, Active("Tree(Clone)").Length);
        Run("wait 0.1");
        GameObject[] trees = Active("Tree(Clone)");
        Assert.Equal(5, trees.Length);
        Assert.Equal(new Vector3(-32, 0, 10), trees[4].transform.position);
        Assert.Equal(new Vector3(1, 2, 1), trees[4].transform.lossyScale);
        Assert.Equal("Forest", trees[4].transform.parent.name);
    }

    [Fact]
    public void LockOnPointIsAboveTheTargetsBounds()
    {
        Transform hero = Hero.transform;
        Assert.Equal(1 + System.Math.Sqrt(6) * 0.5, hero.GetPointOffBoundsCenter(0.5f).y, 4);
        Camera cam = Camera.main;
        cam.transform.position = new Vector3(0, 1, -10);
        cam.transform.rotation = Quaternion.identity;
        Canvas canvas = Find<Canvas>("Canvas");
        Vector2 point = hero.GetScreenPointOffBoundsCenter(canvas, cam, 0f);
        // With zero offset the expected canvas point is the origin, the centre of the view; a
        // positive offset must lift it above.
        Assert.Equal(0f, point.x, 3);
        Assert.Equal(0f, point.y, 3);
        Assert.True(hero.GetScreenPointOffBoundsCenter(canvas, cam, 0.5f).y > 0);
    }
}
