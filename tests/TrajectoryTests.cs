/*
 * Checks the effect trajectory components by spawning them and running the player frame by frame,
 * then reading positions, scales, callbacks and leftover objects. FireBurst and the ray test boot
 * effect prefabs through EffectArt, which returns an UpdateSite the test disposes with `using`;
 * prefab assets are set up before an instance is spawned from them. Path<T> instead builds a bare
 * GameObject carrying one trajectory, so those tests call Game.Boot first to get a running player.
 */
using System.Collections.Generic;
using System.Linq;
using Lannotro.Q5.Base;
using UnityEngine;
using Xunit;

public class TrajectoryTests
{
    const string kBurst = "Assets/Effects/burst01.prefab";
    const string kArrow = "Assets/Effects/arrow01.prefab";
    const string kSpark = "Assets/Effects/spark01.prefab";

    /// <summary>
    /// Boots a burst of linear arrows, each hit spawning a spark, and fires it from the origin at (0, 0, 4).
    /// </summary>
    static UpdateSite FireBurst(int playTimes, out MutilProjectileParabola shot)
    {
        // Each prefab path is paired with its art description; arrow and spark must be registered
        // too, because the burst refers to them as its flying and hit prefabs.
        var site = EffectArt.Boot(kBurst, EffectArt.Art("burst01", "MutilProjectileParabola"),
            kArrow, EffectArt.Art("arrow01", "ParabolaTrajectory"), kSpark, EffectArt.Art("spark01"));
        // These settings go on the loaded asset, not on an instance, and all of them are made
        // before SpawnGameObject below.
        var burst = EffectArt.Asset(kBurst).GetComponent<MutilProjectileParabola>();
        burst._flyingPrefab = EffectArt.Asset(kArrow);
        burst._hitPrefab = EffectArt.Asset(kSpark);
        burst._playTimes = playTimes;
        burst._playInterval = 0.1f;
        var arrow = EffectArt.Asset(kArrow).GetComponent<ParabolaTrajectory>();
        // At speed 20 an arrow covers the 4 units to the target in 0.2 s, longer than the 0.1 s
        // interval, so the flights overlap.
        arrow.trajectoryType = ParabolaTrajectory.TrajectoryType.Linear;
        arrow.linearSpeed = 20;

        // Start and end are set on the spawned instance after it exists.
        shot = ioo.resourceManager.SpawnGameObject(kBurst).GetComponent<MutilProjectileParabola>();
        shot.SetStartPosition(Vector3.zero);
        shot.SetEndPosition(new Vector3(0, 0, 4));
        return site;
    }

    [Fact]
    public void MutilProjectileParabolaFiresItsShotsAtItsIntervalCountsEachHitAndClearsAfterTheLast()
    {
        using var site = FireBurst(3, out var shot);
        Assert.False(shot.IsFinished());
        // `most` keeps the largest number of arrows seen in flight in any single frame while the
        // burst runs.
        int most = 0;
        Assert.True(Player.RunUntil(() =>
        {
            most = System.Math.Max(most, EffectArt.Find<ParabolaTrajectory>().Length);
            return shot.IsFinished();
        }, 120));
        // All three shots were in the air together at some frame, and each one landed and was
        // counted.
        Assert.Equal(3, most);
        Assert.Equal(3, shot.hitPointCount);
        // One more frame before checking that the arrows and sparks are gone.
        Player.RunFrame();
        Assert.Empty(EffectArt.Find<ParabolaTrajectory>());
        Assert.DoesNotContain(EffectArt.Find<GameObjectTracker>(), t => t.name.StartsWith("spark01"));
    }

    [Fact]
    public void MutilProjectileParabolaRetargetedWhileAShotFliesStillFinishes()
    {
        using var site = FireBurst(2, out var shot);
        // Retargets only once the first arrow is flying, so a shot already in flight has to cope
        // with the moved end point.
        Assert.True(Player.RunUntil(() => EffectArt.Find<ParabolaTrajectory>().Length == 1, 10));
        shot.SetEndPosition(new Vector3(0, 0, 8));
        Assert.True(Player.RunUntil(() => shot.IsFinished(), 120));
    }

    const string kRay = "Assets/Effects/ray01.prefab";

    [Fact]
    public void ProjectileScaleTrajectoryGrowsItsBeamToTheTargetThenOnLeavingDrawsItIntoTheTarget()
    {
        using var site = EffectArt.Boot(kRay, EffectArt.Art("ray01", "ProjectileScaleTrajectory", "ScaleTrajectory"),
            kSpark, EffectArt.Art("spark01"));
        EffectArt.Asset(kRay).GetComponent<ProjectileScaleTrajectory>()._hitPrefab = EffectArt.Asset(kSpark);

        var shot = ioo.resourceManager.SpawnGameObject(kRay).GetComponent<ProjectileScaleTrajectory>();
        int done = 0, ended = 0;
        shot.CallBack = args => done++;
        shot.EndDestroy = () => ended++;
        shot.SetStartPosition(Vector3.zero);
        shot.SetEndPosition(new Vector3(0, 0, 5));
        // After 15 frames the beam spans half of the 5 units: scale z 2.5, with its centre at
        // 1.25, midway between start and tip.
        Player.RunFrames(15);
        var beam = shot.transform;
        Assert.Equal(2.5f, beam.localScale.z, 1);
        Assert.Equal(1.25f, beam.position.z, 1);
        Assert.Equal(0, done);
        Assert.True(Player.RunUntil(() => shot.IsFinished(), 30));
        Player.RunFrame();
        Assert.Equal(1, done);
        Assert.Equal(5f, beam.localScale.z, 2);
        Assert.True(shot.isHitPoint);
        Assert.Single(EffectArt.Find<GameObjectTracker>(), t => t.name.StartsWith("spark01") && t.transform.position == new Vector3(0, 0, 5));

        // StarDestroy starts the retraction; after 15 more frames the beam covers 2.5 to 5, centre
        // 3.75, so it shrinks toward the target, not back to the start.
        shot.StarDestroy();
        var retract = beam.GetComponent<ScaleTrajectory>();
        Player.RunFrames(15);
        Assert.Equal(2.5f, retract.transform.localScale.z, 1);
        Assert.Equal(3.75f, retract.transform.position.z, 1);
        Assert.Equal(0, ended);
        // EndDestroy fires once at the end of the retraction, and the hit callback does not fire
        // again.
        Assert.True(Player.RunUntil(() => ended == 1, 30));
        Assert.Equal(1, done);
    }

    /// <summary>
    /// Start and target are set right after AddComponent, before the first frame runs the
    /// component.
    /// </summary>
    static T Path<T>(Vector3 start, Vector3 target) where T : Trajectory
    {
        var go = new GameObject(typeof(T).Name);
        var path = go.AddComponent<T>();
        path.startPosition = start;
        path.targetPosition = target;
        return path;
    }

    [Fact]
    public void CurveTrajectoryWavesAlongTheGroundAndLandsAfterItsDistanceOverItsSpeed()
    {
        Game.Boot();
        // The path runs along z for 5 units at speed 5, so totalTime is 5 / 5 = 1 s, which is read
        // after one frame.
        var curve = Path<CurveTrajectory>(new Vector3(1, 0, 0), new Vector3(1, 0, 5));
        curve.horizontalSpeed = 5;
        curve.swing = 0.5f;
        curve.wave = 2;
        int landed = 0;
        curve.CallBack = args => landed++;
        Player.RunFrame();
        Assert.Equal(1f, curve.totalTime, 4);
        Player.RunFrames(5);
        // x stays at the start's 1 because the wave is applied in y while the path advances along
        // z.
        Assert.Equal(1f, curve.transform.position.x, 4);
        Assert.Equal(0.5f, curve.transform.position.y, 4);
        Assert.Equal(0.5f, curve.transform.position.z, 4);
        Assert.True(Player.RunUntil(() => !curve.isRunning, 60));
        Assert.InRange(curve.costTime, 1f, 1.02f);
        Assert.Equal(1, landed);
        // Extra frames after landing must not fire the landing callback again.
        Player.RunFrames(3);
        Assert.Equal(1, landed);
    }

    [Fact]
    public void AccelTrajectoryGathersSpeedAtItsTimeNodesAndStopsWithinItsStoppingDistance()
    {
        Game.Boot();
        var accel = Path<AccelTrajectory>(Vector3.zero, new Vector3(0, 0, 10));
        accel._startSpeed = 2;
        accel.swing = 0;
        accel.wave = 1;
        accel.stoppingDistance = 0.5f;
        // It moves by its own speed and keeps no time, so a horizontal speed must not hold it back.
        accel.horizontalSpeed = 3;
        int landed = 0;
        accel.CallBack = args => landed++;
        // The nodes are listed out of time order, 0.5 s before 0.1 s, and the 0.1 s node adds
        // nothing.
        accel.addSpeedNodes = new[] { new AccelTrajectory.AddSpeedNode { timeNode = 0.5f, addSpeed = 0.2f }, new AccelTrajectory.AddSpeedNode { timeNode = 0.1f, addSpeed = 0f } };
        Player.RunFrames(30);
        // At the start speed of 2, z near 1 means about 0.5 s of travel.
        Assert.Equal(1f, accel.transform.position.z, 1);
        Assert.True(Player.RunUntil(() => !accel.isRunning, 300));
        // It stops within stoppingDistance (0.5) of the target rather than exactly on it.
        Assert.InRange(Vector3.Distance(accel.transform.position, accel.targetPosition), 0f, 0.5f);
        // 0.2 more a second from 0.5 s on, whatever the frame rate, for the 3.6 s left to fly.
        Assert.InRange(accel._startSpeed, 2.6f, 2.9f);
        Player.RunFrames(3);
        Assert.Equal(1, landed);
    }

    [Fact]
    public void ParabolaTrajectoryPeaksOnceHoldsWhilePausedAndTheContainerVersionWaitsForItsStartAndSnapsOntoTheTarget()
    {
        Game.Boot();
        var arc = Path<ParabolaTrajectory>(Vector3.zero, new Vector3(10, 0, 0));
        arc.angleToInterpolate = 60;
        int peaks = 0;
        Vector3 peak = Vector3.zero;
        // The peak callback records where the arc was when it fired.
        arc.HighestCallBack = args => { peaks++; peak = arc.transform.position; };
        Player.RunFrames(10);
        // While paused, 10 frames leave the position unchanged.
        arc.SetPauseState(true);
        Vector3 held = arc.transform.position;
        Player.RunFrames(10);
        Assert.Equal(held, arc.transform.position);
        arc.SetPauseState(false);
        Assert.True(Player.RunUntil(() => !arc.isRunning, 120));
        Assert.Equal(1, peaks);
        // A 10-unit arc peaks at its midpoint x = 5, at a height of about 0.875.
        Assert.Equal(5f, peak.x, 0);
        Assert.Equal(0.875f, peak.y, 1);
        Assert.InRange(Vector3.Distance(arc.transform.position, arc.targetPosition), 0f, 0.3f);

        // The container version sits under a parent and stays idle until StartAction, then ends
        // exactly on its target.
        var unit = new GameObject("holder");
        var ride = Path<ParabolaTrajectoryCanCon>(Vector3.zero, new Vector3(0, 0, 6));
        ride.transform.SetParent(unit.transform);
        ride.angleToInterpolate = 60;
        Player.RunFrames(5);
        Assert.False(ride.isRunning);
        ride.StartAction();
        Assert.True(ride.isRunning);
        Assert.True(Player.RunUntil(() => !ride.isRunning, 120));
        Assert.Equal(new Vector3(0, 0, 6), ride.transform.position);
    }
}
