// The pool and self-despawning effects.
using UnityEngine;
using Xunit;

public class PoolTests
{
    [Fact]
    public void DespawnedCopyIsHandedOutAgainTurnedOnWithOnEnableRun()
    {
        Play.Level();
        // Spawn hands back a copy, never the prefab itself, and the prefab stays inactive while
        // its copy is active in the hierarchy.
        GameObject zombie = SmartPool.Spawn(Scenes.Zombie, new Vector3(5, 2.5f, 0), Quaternion.identity);
        Assert.NotSame(Scenes.Zombie, zombie);
        Assert.Equal(5f, zombie.transform.position.x);
        Assert.True(zombie.activeInHierarchy);
        Assert.False(Scenes.Zombie.activeSelf);
        // The damage makes the later check of 100 meaningful: the reused copy must come back at
        // full health, not at the value it was despawned with.
        zombie.GetComponent<HealthManager>().TakeDamage(30);

        SmartPool.Despawn(zombie);
        Assert.False(zombie.activeSelf);
        GameObject again = SmartPool.Spawn(Scenes.Zombie, new Vector3(7, 1.5f, 0), Quaternion.identity);
        // Despawn only turns the copy off and keeps it for reuse, so the next Spawn of the same
        // prefab returns that same object, moved to the new position.
        Assert.Same(zombie, again);
        Assert.True(again.activeInHierarchy);
        Assert.Equal(7f, again.transform.position.x);
        Assert.Equal(100, Play.Health(again));
        // With the only pooled copy handed out again, a further Spawn has nothing free to reuse
        // and builds a new object.
        Assert.NotSame(zombie, SmartPool.Spawn(Scenes.Zombie, Vector3.zero, Quaternion.identity));
    }

    [Fact]
    public void DragonAttackSpawnsFireThatDespawnsWhenItsClipEnds()
    {
        Play.Level(picks: new[] { 5, 1, 2, 3, 4 });
        GameObject dragon = SmartPool.Spawn(Scenes.Plants.plant[5].prefab, new Vector3(1.5f, 2.5f, 0), Quaternion.identity);
        Engine.Tick(0.02f);
        dragon.GetComponent<Animator>().SetTrigger("Attack");
        Engine.Run(0.3f);
        Dragon owner = dragon.GetComponent<Dragon>();
        GameObject fire = Play.Get<GameObject>(owner, "fireFX");
        // Single finds the effect by its clone name, the prefab name plus "(Clone)", and throws if
        // there is no match or more than one.
        DespawnSelf effect = System.Linq.Enumerable.Single(Engine.All<DespawnSelf>(), e => e.name == fire.name + "(Clone)");
        // The dragon stands at x 1.5 and the fire appears at 1.9 (checked to 3 decimals), so the
        // effect spawns 0.4 ahead of it.
        Assert.Equal(1.9f, effect.transform.position.x, 3);
        // By 0.8 seconds after the trigger, the effect's clip has ended and the effect has turned
        // its own object off.
        Engine.Run(0.5f);
        Assert.False(effect.gameObject.activeSelf);
    }
}
