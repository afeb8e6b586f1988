// The fight in the loaded level, and the rules under it.
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
    /// <summary>
    /// Reads the spawner's private zombieCurrentWave by name; with waves off it starts at 0, and
    /// the tests expect it to drop by one for each counted death, so -2 means two deaths were
    /// counted.
    /// </summary>
    private static int Counted { get { return Play.Get<int>(Play.Find<ObjectSpawn>(), "zombieCurrentWave"); } }

    /// <summary>A fireball flies from just left of the zombie, with the effect that set gives it.</summary>
    private static void Hit(GameObject zombie, System.Action<OnHitEffect> set)
    {
        GameObject fireball = Play.Get<GameObject>(Scenes.Plants.plant[5].prefab.GetComponent<PlantShooter>(), "projectile");
        GameObject bullet = SmartPool.Spawn(fireball, zombie.transform.position - new Vector3(0.6f, 0, 0), Quaternion.identity);
        OnHitEffect effect = bullet.GetComponent<OnHitEffect>();
        // Every effect flag is cleared before set runs, so the only effects are those the test
        // switches on, whatever the prefab or a bullet reused from the pool carried before.
        effect.isBurning = effect.isSlowing = effect.isStuning = effect.isKnockBack = false;
        set(effect);
        Engine.Run(0.1f);
    }

    /// <summary>
    /// With the default picks, slot 1 is the rice and slot 2 the carrot; the rice sits at column 3
    /// of row 2 in the zombie's way, and the carrot is in row 3, out of it.
    /// </summary>
    [Fact]
    public void ZombieEatsThePlantOfItsRowWalksOnAndLosesAtTheBrain()
    {
        Play.Level();
        GameObject rice = Play.Plant(1, 3, 2);
        Play.Plant(2, 6, 3);
        GameObject zombie = Play.Zombie(Scenes.LaneX, 2);
        Assert.Equal(Scenes.IgnoreRaycastLayer, zombie.layer);
        Engine.Run(5);
        Assert.Equal(Scenes.ZombieLayer, zombie.layer);
        // After 18.7 s in all, the zombie has stopped at x 4.1 to 4.3, just right of the rice's
        // cell (x 3 to 4), and the rice is down to 50 health.
        Engine.Run(13.7f);
        float stopped = zombie.transform.position.x;
        Assert.InRange(stopped, 4.1f, 4.3f);
        Assert.Equal(50, Play.Health(rice));
        Engine.Run(2);
        Assert.False(rice.activeSelf);
        // 2 * 9 + 3 = 21 is the key of row 2, column 3, because Play.Plant keys cells as row * 9 +
        // column.
        Assert.False(Play.Planted.ContainsKey(2 * 9 + 3));
        Assert.Equal(stopped, zombie.transform.position.x);
        Engine.Run(1);
        Assert.True(zombie.transform.position.x < stopped);
        Engine.Run(10);
        Assert.True(Play.Get<GameObject>(Play.Find<GameUI>(), "loserPanel").activeSelf);
    }

    [Fact]
    public void KilledZombiePlaysItsDeathIsCountedAndGoesBackToThePool()
    {
        Play.Level();
        GameObject zombie = Play.Zombie(6, 1);
        // 100 damage kills it, but it stays active past 0.4 s while its death plays, and it is
        // pooled and counted by 0.6 s; the next spawn gets the same object back.
        zombie.GetComponent<HealthManager>().TakeDamage(100);
        Engine.Run(0.4f);
        Assert.True(zombie.activeSelf);
        Assert.Equal(0, Counted);
        Engine.Run(0.2f);
        Assert.False(zombie.activeSelf);
        Assert.Equal(-1, Counted);
        Assert.Same(zombie, Play.Zombie(7, 2));
    }

    [Fact]
    public void ShooterFiresOnlyAtAZombieOfItsRowOutOfTheLimitZone()
    {
        Play.Level();
        GameObject shooter = Play.Plant(0, 1, 2);
        Play.Zombie(8, 3);
        GameObject zombie = Play.Zombie(Scenes.LaneX, 2);
        // Placed at LaneX, the row 2 zombie is still in the limit zone for the first 4 s, so no
        // projectile exists yet; the zombie at x 8 is in row 3 and never draws fire.
        Engine.Run(4);
        Assert.Empty(Engine.All<StraightProjectile>());
        Assert.Equal(100, Play.Health(zombie));
        Engine.Run(3);
        Assert.InRange(Play.Health(zombie), 1, 99);
        Engine.Run(3.5f);
        Assert.False(zombie.activeSelf);
        // With its only target dead, the shooter leaves attack mode, and the row 3 zombie still
        // has all 100 health.
        Assert.False(Play.Get<bool>(shooter.GetComponent<PlantShooter>(), "isAttack"));
        Assert.Equal(100, Play.Health(Engine.All<ZombieController>().Single().gameObject));
    }

    [Fact]
    public void ProjectileReachingTheLimitZoneGoesBackToThePool()
    {
        Play.Level();
        GameObject pea = Play.Get<GameObject>(Scenes.Plants.plant[0].prefab.GetComponent<PlantShooter>(), "projectile");
        GameObject bullet = SmartPool.Spawn(pea, new Vector3(5, 2.5f, 0), Quaternion.identity);
        Engine.Run(0.8f);
        Assert.True(bullet.activeSelf);
        Engine.Run(0.2f);
        Assert.False(bullet.activeSelf);
    }

    [Fact]
    public void LobberArcsOntoItsZombie()
    {
        // Starting rice is 100 and the lobber in slot 3 costs 150 (LevelTests shows both), so 100
        // more is added before it is planted.
        Play.Level().AddRiceFlower(100);
        Play.Plant(3, 1, 2);
        GameObject zombie = Play.Zombie(8, 2);
        Engine.Run(1.3f);
        CurveProjectile lob = Engine.All<CurveProjectile>().Single();
        Assert.Same(zombie.GetComponent<Collider2D>(), Play.Get<Collider2D>(lob, "zombieCollider"));
        Engine.Run(1.5f);
        Assert.False(lob.gameObject.activeSelf);
        Assert.Equal(70, Play.Health(zombie));
        Assert.Contains(Engine.All<DespawnSelf>(), fx => fx.name == "Lob Hit FX(Clone)");
    }

    [Fact]
    public void SlowTintsAndHalvesSpeedForItsTimeWithoutStacking()
    {
        Play.Level();
        GameObject zombie = Play.Zombie(6, 2);
        Hit(zombie, e => { e.isSlowing = true; e.reducedPercent = 50; e.slowDuration = 2; });
        Assert.Equal(Play.Get<Color>(zombie.GetComponent<Movement>(), "slowColorFx"), zombie.GetComponent<SpriteRenderer>().color);
        float x = zombie.transform.position.x;
        Engine.Run(1);
        Assert.Equal(x - 0.2f, zombie.transform.position.x, 2);
        // In the 50% slow the zombie moves 0.2 a second, half of the 0.4 it walks at full speed; a
        // second slow, at 100% for 5 s, does not take over, since the zombie goes on moving.
        Hit(zombie, e => { e.isSlowing = true; e.reducedPercent = 100; e.slowDuration = 5; });
        Assert.True(zombie.transform.position.x < x - 0.2f);
        // At 2.1 s after the first hit, the first slow's 2 s are over: the tint is white again and
        // the speed is back to 0.4, so the second slow's 5 s never applied.
        Engine.Run(1);
        Assert.Equal(new Color(1, 1, 1, 1), zombie.GetComponent<SpriteRenderer>().color);
        x = zombie.transform.position.x;
        Engine.Run(1);
        Assert.Equal(x - 0.4f, zombie.transform.position.x, 2);
        Hit(zombie, e => { e.isSlowing = true; e.reducedPercent = 50; e.slowDuration = 2; });
        // Killed while slowed and spawned again from the pool, the reused zombie walks at the full
        // 0.4 a second, so the slow does not outlive a death.
        zombie.GetComponent<HealthManager>().TakeDamage(100);
        Engine.Run(0.6f);
        Assert.Same(zombie, Play.Zombie(6, 2));
        x = zombie.transform.position.x;
        Engine.Run(1);
        Assert.Equal(x - 0.4f, zombie.transform.position.x, 2);
    }

    [Fact]
    public void BurnDamagesEachSecondForItsTimeWithoutStacking()
    {
        Play.Level();
        GameObject zombie = Play.Zombie(6, 2);
        GameObject burnFX = Play.Get<GameObject>(zombie.GetComponent<HealthManager>(), "burnFX");
        // The first fireball takes 100 to 75 and the second 75 to 55; these drops fit a 20-point
        // hit plus an immediate 5-point tick for the first burn, and no new burn from the second.
        Hit(zombie, e => { e.isBurning = true; e.damagePerSecond = 5; e.burnDuration = 3; });
        Assert.Equal(75, Play.Health(zombie));
        Assert.True(burnFX.activeSelf);
        Hit(zombie, e => { e.isBurning = true; e.damagePerSecond = 10; e.burnDuration = 3; });
        Assert.Equal(55, Play.Health(zombie));
        // Two more seconds give two ticks of 5, not of 10, so the first burn's rate is kept; by 3
        // s its time is over, no more damage comes and its effect is hidden.
        Engine.Run(2);
        Assert.Equal(45, Play.Health(zombie));
        Engine.Run(1);
        Assert.Equal(45, Play.Health(zombie));
        Assert.False(burnFX.activeSelf);
    }

    [Fact]
    public void StunStopsTheZombieForItsTimeAndKnockBackPushesItRight()
    {
        Play.Level();
        GameObject zombie = Play.Zombie(6, 2);
        GameObject stunFX = Play.Get<GameObject>(zombie.GetComponent<ZombieController>(), "stunFX");
        // A 1 s stun shows the stun effect and holds the zombie still; it is frozen 0.8 s on, and
        // by 1.3 s it walks again with the effect hidden.
        Hit(zombie, e => { e.isStuning = true; e.stunDuration = 1; });
        float x = zombie.transform.position.x;
        Assert.True(stunFX.activeSelf);
        Engine.Run(0.8f);
        Assert.Equal(x, zombie.transform.position.x);
        Engine.Run(0.5f);
        Assert.False(stunFX.activeSelf);
        Assert.True(zombie.transform.position.x < x);

        x = zombie.transform.position.x;
        Hit(zombie, e => { e.isKnockBack = true; e.knockBackForce = 1; });
        // Knock-back force 1 pushes it 1 to the right; the 0.04 is what it walks during Hit's 0.1
        // s at 0.4 a second.
        Assert.Equal(x + 1 - 0.04f, zombie.transform.position.x, 2);
    }

    [Fact]
    public void CarrotSurvivesTwoLethalHitsAndDiesOnTheThird()
    {
        Play.Level();
        GameObject carrot = Play.Plant(2, 3, 1);
        HealthManager health = carrot.GetComponent<HealthManager>();
        // Each 300-damage hit meets a carrot stage: the first leaves health at 300 and sets
        // quarterDamage, the second sets halfDamage with the carrot still up, and only the third
        // removes it and frees key 9 + 3 = 12.
        health.TakeDamage(300);
        Assert.Equal(300, Play.Health(carrot));
        Assert.True(Play.Get<bool>(carrot.GetComponent<Carrot>(), "quarterDamage"));
        health.TakeDamage(300);
        Assert.True(Play.Get<bool>(carrot.GetComponent<Carrot>(), "halfDamage"));
        Assert.True(carrot.activeSelf);
        health.TakeDamage(300);
        Assert.False(carrot.activeSelf);
        Assert.False(Play.Planted.ContainsKey(9 + 3));
    }

    [Fact]
    public void ArmedMineExplodesOnAZombieOfItsRowHittingAllInTheRadius()
    {
        Play.Level();
        GameObject peanut = Play.Plant(4, 4, 2);
        Engine.Run(5.1f);
        // The mine is at column 4 of row 2 and armed after 5.1 s; near is straight above it in row
        // 3, far is in its row but at x 7, and the last zombie, at x 5.3 in row 2, sets it off.
        GameObject near = Play.Zombie(4.5f, 3), far = Play.Zombie(7, 2), zombie = Play.Zombie(5.3f, 2);
        Engine.Run(0.5f);
        Assert.False(peanut.activeSelf);
        Assert.False(Play.Planted.ContainsKey(2 * 9 + 4));
        Assert.Equal(0, Play.Health(zombie));
        Assert.Equal(0, Play.Health(near));
        Assert.Equal(100, Play.Health(far));
        Engine.Run(0.6f);
        Assert.False(zombie.activeSelf);
        Assert.False(near.activeSelf);
        Assert.Equal(-2, Counted);
    }

    [Fact]
    public void MineTouchedBeforeArmingExplodesAtArmingOnlyIfTheZombieStayed()
    {
        Play.Level(picks: new[] { 6, 4, 2, 3, 1 });
        GameObject mussrom = Play.Plant(0, 4, 2);
        // Plant 6 is in slot 0 here; the zombie stands against it from the start, yet it goes off
        // only once armed, between 4.8 and 5.1 s.
        GameObject zombie = Play.Zombie(5.1f, 2);
        Engine.Run(4.8f);
        Assert.True(mussrom.activeSelf);
        Engine.Run(0.3f);
        Assert.False(mussrom.activeSelf);
        Assert.Equal(0, Play.Health(zombie));

        GameObject peanut = Play.Plant(1, 4, 1);
        GameObject passer = Play.Zombie(5.1f, 1);
        // Plant 4 in slot 1 is the peanut; knocked 4 to the right, the second zombie has left
        // before the peanut arms, so it arms with growUp set and stays in place.
        passer.GetComponent<ZombieController>().KnockBack(4);
        Engine.Run(5.2f);
        Assert.True(peanut.activeSelf);
        Assert.True(Play.Get<bool>(peanut.GetComponent<Peanut>(), "growUp"));
    }

    [Fact]
    public void RollerStartsOnAZombieOfItsRowHitsEachOneAndIsPooledAtTheLimitZone()
    {
        Play.Level(picks: new[] { 7, 1, 2, 3, 4 });
        GameObject pumkin = Play.Plant(0, 2, 2);
        GameObject other = Play.Zombie(3.4f, 3), second = Play.Zombie(7, 2), first = Play.Zombie(3.15f, 2);
        Engine.Run(0.1f);
        Assert.Equal(0, Play.Health(first));
        Assert.True(pumkin.transform.position.x > 2.5f);
        Engine.Run(1.5f);
        Assert.Equal(0, Play.Health(second));
        Assert.Equal(100, Play.Health(other));
        Engine.Run(1);
        Assert.False(pumkin.activeSelf);
        Assert.False(first.activeSelf);
        Assert.False(second.activeSelf);
        Assert.Equal(-2, Counted);
        // With the row 3 zombie dead and 18 s past, slot 0 at column 2 of row 1 gives back the
        // same pooled roller, its smoke effect off, and it starts again on a new zombie.
        other.GetComponent<HealthManager>().TakeDamage(100);
        Engine.Run(18);
        Assert.Same(pumkin, Play.Plant(0, 2, 1));
        Assert.False(Play.Get<GameObject>(pumkin.GetComponent<Pumkin>(), "smokeFX").activeSelf);
        GameObject next = Play.Zombie(3.15f, 1);
        Engine.Run(0.1f);
        Assert.Equal(0, Play.Health(next));
        Assert.True(pumkin.transform.position.x > 2.5f);
    }

    [Fact]
    public void ScarecrowHitsAFlyingZombieUntilItDiesAndIsCounted()
    {
        Play.Level(picks: new[] { 8, 1, 2, 3, 4 });
        Play.Plant(0, 1, 2);
        GameObject fly = Play.Zombie(6, 2, Scenes.FlyingZombie);
        Engine.Run(0.6f);
        Assert.Equal(4, Play.Health(fly));
        Engine.Run(2.4f);
        Assert.False(fly.activeSelf);
        Assert.Equal(-1, Counted);
    }

    [Fact]
    public void FlyingZombieAtTheBrainLosesTheLevel()
    {
        Play.Level();
        Play.Zombie(1, 0, Scenes.FlyingZombie);
        Engine.Run(1.5f);
        Assert.True(Play.Get<GameObject>(Play.Find<GameUI>(), "loserPanel").activeSelf);
    }

    [Fact]
    public void LethalDamageClampsToZeroAndTheDeadZombieTakesNoMoreHits()
    {
        Play.Level();
        GameObject zombie = Play.Zombie(6, 2);
        // Health set to 30 and then hit for 50 ends at 0, not at -20; the dead zombie's collider
        // is switched off, so an effect-free fireball flies on past it.
        zombie.GetComponent<HealthManager>().CurrentHealth = 30;
        zombie.GetComponent<HealthManager>().TakeDamage(50);
        Assert.Equal(0, Play.Health(zombie));
        Assert.False(zombie.GetComponent<Collider2D>().enabled);
        Hit(zombie, e => { });
        Engine.Run(0.2f);
        Assert.Contains(Engine.All<StraightProjectile>(), p => p.transform.position.x > zombie.transform.position.x);
    }
}
