// The tower pieces' prefabs, one a piece type, named after the prefabName that the levels use.
// Each stands on the tower's axis with its inner pivot at the tower's radius, as MoveablePlatform
// reads it; platforms carry a box on the platform layer, hazards a trigger with HitPointController.
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>
/// Builds one prefab per tower piece type on demand as All is enumerated. All the builders share
/// Piece, which sets the pool id and size, and InnerPivot, which sets the offset of -R on z.
/// Platform adds the standing body. Moving kinds put a horizontalPivot between the root and the
/// inner pivot, and Minion and EvilBot build on Moving. Hazard parts sit on child "HitPoint"
/// objects rather than on the renderer objects, so a piece can have several of them.
/// </summary>
public static class Pieces
{
    /// <summary>
    /// Tied to the scene's radius, so the pieces and the player stay at the same distance from the
    /// axis if it changes.
    /// </summary>
    const float R = LoadingScene.Radius;

    /// <summary>
    /// The yield order is the order in which TowerBuilder.prefabs receives the prefabs. A piece
    /// that needs extra parts gets them between its build and its yield.
    /// </summary>
    public static IEnumerable<TowerObject> All()
    {
        yield return Stationary<StationaryPlatform>("StationaryPlatform");
        var checkpoint = Stationary<CheckpointPlatform>("CheckpointPlatform");
        checkpoint.enterPS = Particles(checkpoint.innerPivot, "EnterFX");
        yield return checkpoint;
        var bounce = Stationary<PlatformBounce>("PlatformBounce");
        bounce.sfx = Audio(bounce.innerPivot, "Sfx");
        yield return bounce;
        yield return Crumbling();
        yield return Moving<MoveablePlatform>("MoveablePlatform");
        yield return Moving<SlicePlatform>("SlicePlatform");
        yield return Minion<EnemyMinion>("EnemyMinion");
        yield return EvilBot();
        yield return Stationary<RotatingPlatform>("RotatingPlatform");
        yield return Swinging();
        yield return Crusher();
        yield return Thumper();
        yield return Spikes();
        yield return Wall();
        yield return DragonPiece();
        var flame = Stationary<FlameThrower>("FlameThrower");
        flame.fire_PS = Particles(flame.innerPivot, "Fire");
        Hazard(flame.fire_PS.transform, new Vector3(0, 4, 0), new Vector3(3, 6, 3));
        yield return flame;
        var jumper = Stationary<JumperPlatform>("JumperPlatform");
        jumper.thrust_PS = Particles(jumper.innerPivot, "Thrust");
        yield return jumper;
        yield return Pickup<Coin>("Coin");
        yield return Pickup<CoinGold>("CoinGold");
    }

    /// <summary>
    /// Every piece gets a pool of 10 by default. Pickup asks for 30.
    /// </summary>
    static T Piece<T>(string name, int poolSize = 10) where T : TowerObject
    {
        var piece = Prefab(name).AddComponent<T>();
        piece.prefabId = name;
        piece.poolPopulationSize = poolSize;
        return piece;
    }

    static Transform InnerPivot(TowerObject piece, Transform parent)
    {
        // At z = -R = -30, so the inner pivot is as far from the axis as the player's body.
        piece.innerPivot = Make("innerPivot", parent, new Vector3(0, 0, -R)).transform;
        return piece.innerPivot;
    }

    // A platform's body: its top at its parent's height.
    static Renderer Platform(Transform parent, int layer = LoadingScene.PlatformLayer)
    {
        var go = Make("Platform", parent);
        // The 12 by 2 by 8 box is centred at y = -1, so it spans y -2 to 0.
        Box(go, new Vector3(12, 2, 8), new Vector3(0, -1, 0), false, layer);
        return Renderer(go, "Platform");
    }

    static T Stationary<T>(string name) where T : GenericPlatform
    {
        var piece = Piece<T>(name);
        piece.platformRenderer = Platform(InnerPivot(piece, piece.transform));
        return piece;
    }

    /// <summary>
    /// The horizontalPivot sits on the axis with the inner pivot R out under it. Turning
    /// horizontalPivot about the axis therefore sweeps the platform around the tower at radius R.
    /// </summary>
    static T Moving<T>(string name) where T : MoveablePlatform
    {
        var piece = Piece<T>(name);
        piece.horizontalPivot = Make("horizontalPivot", piece.transform).transform;
        piece.platformRenderer = Platform(InnerPivot(piece, piece.horizontalPivot));
        return piece;
    }

    static T Minion<T>(string name) where T : EnemyMinion
    {
        var minion = Moving<T>(name);
        // Flip is under the inner pivot, and EvilBot hangs its hands from it, so whatever turns
        // Flip turns the hands with it.
        minion.flippingTransform = Make("Flip", minion.innerPivot).transform;
        minion.destructionPS = Particles(minion.innerPivot, "DestructionFX");
        minion.destructionSFX = Audio(minion.innerPivot, "DestructionSfx");
        return minion;
    }

    static EvilBot EvilBot()
    {
        var bot = Minion<EvilBot>("EvilBot");
        bot.leftHand = Make("LeftHand", bot.flippingTransform, new Vector3(-4, 2, 0)).transform;
        bot.rightHand = Make("RightHand", bot.flippingTransform, new Vector3(4, 2, 0)).transform;
        // The loot point is 4 above the inner pivot and is not under Flip, so it stays put when
        // Flip turns.
        bot.lootPivot = Make("Loot", bot.innerPivot, new Vector3(0, 4, 0)).transform;
        return bot;
    }

    static CrumblingPlatform Crumbling()
    {
        var piece = Stationary<CrumblingPlatform>("CrumblingPlatform");
        piece.cubesParent = Make("Cubes", piece.innerPivot).transform;
        // Two rows of four cubes. x runs -4.5, -1.5, 1.5, 4.5 in steps of 3, and y runs -0.5 and
        // -1.5, so they fill the platform's 12 by 2 face.
        for (int row = 0; row < 2; row++)
        {
            for (int i = 0; i < 4; i++)
            {
                Renderer(Make("Cube", piece.cubesParent, new Vector3(-4.5f + 3 * i, -0.5f - row, 0)), "Platform");
            }
        }
        return piece;
    }

    static SwingingBall Swinging()
    {
        var piece = Piece<SwingingBall>("SwingingBall");
        var pivot = InnerPivot(piece, piece.transform);
        // The pivot is 25 above the inner pivot and the ball hangs 20 below it, so at rest the
        // ball is 5 above the inner pivot. This piece has no platform box.
        piece.swingingPivot = Make("swingingPivot", pivot, new Vector3(0, 25, 0)).transform;
        var ball = Make("Ball", piece.swingingPivot, new Vector3(0, -20, 0));
        piece.platformRenderer = Renderer(ball, "Ball");
        Hazard(ball.transform, Vector3.zero, new Vector3(5, 5, 5));
        return piece;
    }

    static CrusherPlatform Crusher()
    {
        var piece = Stationary<CrusherPlatform>("CrusherPlatform");
        piece.headTransform = Make("Head", piece.innerPivot).transform;
        Renderer(piece.headTransform.gameObject, "Crusher");
        // The 10 by 2 by 6 hazard is centred 2 up, so it covers y 1 to 3 above the head.
        Hazard(piece.headTransform, new Vector3(0, 2, 0), new Vector3(10, 2, 6));
        return piece;
    }

    static PlatformThumper Thumper()
    {
        var piece = Piece<PlatformThumper>("PlatformThumper");
        piece.horizontalPivot = Make("horizontalPivot", piece.transform).transform;
        // Its own box is on a layer of its own, so its ray down passes through it.
        piece.platformRenderer = Platform(InnerPivot(piece, piece.horizontalPivot), LoadingScene.ThumperLayer);
        // 256 + 1024 = 1280, platforms and the player.
        piece.layerMask = (1 << LoadingScene.PlatformLayer) | (1 << LoadingScene.PlayerLayer);
        piece.distance = 30;
        return piece;
    }

    static SpikeRotator Spikes()
    {
        var piece = Stationary<SpikeRotator>("SpikeRotator");
        piece.spikes = new Transform[6];
        for (int i = 0; i < 6; i++)
        {
            // Six spikes at 60-degree steps, each 5 from the inner pivot. i = 0 lands at (0, 0,
            // 5), and i = 1 at about (4.33, 0, 2.5).
            var spike = Make("Spike" + (i + 1), piece.innerPivot, Quaternion.Euler(0, i * 60, 0) * new Vector3(0, 0, 5));
            // Each 1 by 2 by 1 hazard is centred 1 up, so it spans y 0 to 2, standing on the
            // platform's top.
            Hazard(spike.transform, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
            piece.spikes[i] = spike.transform;
        }
        return piece;
    }

    static WallSpikes Wall()
    {
        var piece = Piece<WallSpikes>("WallSpikes");
        var pivot = InnerPivot(piece, piece.transform);
        // z = +4 from the inner pivot puts the spike at z -26, four units toward the axis. This
        // piece has no platform box.
        piece.spike = Make("Spike", pivot, new Vector3(0, 3, 4)).transform;
        Hazard(piece.spike, Vector3.zero, new Vector3(6, 6, 4));
        piece.platformRenderer = Renderer(piece.spike.gameObject, "Spike");
        return piece;
    }

    static Dragon DragonPiece()
    {
        var piece = Piece<Dragon>("Dragon");
        piece.horizontalPivot = Make("horizontalPivot", piece.transform).transform;
        var pivot = InnerPivot(piece, piece.horizontalPivot);
        piece.bodyTransforms = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // Four segments at height 5 step back along x: 0, -6, -12, -18. Only the first carries
            // the renderer.
            var segment = Make("Segment" + (i + 1), pivot, new Vector3(-6 * i, 5, 0));
            Hazard(segment.transform, Vector3.zero, new Vector3(4, 4, 4));
            piece.bodyTransforms[i] = segment.transform;
        }
        piece.platformRenderer = Renderer(piece.bodyTransforms[0].gameObject, "Dragon");
        return piece;
    }

    static T Pickup<T>(string name) where T : Pickup
    {
        // Pickups get a pool of 30 instead of the default 10.
        var piece = Piece<T>(name, 30);
        var pivot = InnerPivot(piece, piece.transform);
        var can = Make("Can", pivot, new Vector3(0, 3, 0));
        piece.platformRenderer = Renderer(can, name);
        // The can's 3 by 3 by 3 box is a trigger on layer 0, so it registers contact without being
        // stood on.
        Box(can, new Vector3(3, 3, 3), Vector3.zero, true);
        piece.collisionDetector = can.AddComponent<CollisionDetector>();
        piece.pSystem = Particles(pivot, "CollectFX");
        var audio = Audio(pivot, "Sfx");
        // The two types are tested one after the other, and the audio source goes to whichever of
        // the two the piece is.
        if (piece is Coin coin) coin.audioSource = audio;
        if (piece is CoinGold gold) gold.audioSource = audio;
        return piece;
    }

    static void Hazard(Transform parent, Vector3 center, Vector3 size)
    {
        var hit = Make("HitPoint", parent);
        // A trigger on layer 0. Being outside the platform and thumper layers keeps hazards out of
        // the player's platform mask.
        Box(hit, size, center, true);
        hit.AddComponent<HitPointController>();
    }

    static ParticleSystem Particles(Transform parent, string name)
    {
        return Add<ParticleSystem>(name, parent);
    }

    static AudioSource Audio(Transform parent, string name)
    {
        return Add<AudioSource>(name, parent);
    }
}
