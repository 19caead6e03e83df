// The small scenes, built in code as Unity would load them: the logo, the tools and debug helpers,
// and the sphere prototype.
using UnityEngine;

/// <summary>
/// Logo and Tools scenes are built the same way: a root, children and their fields, and then the
/// root is switched on only after everything under it is set up.
/// </summary>
public static class ToolScenes
{
    public static void LogoScene()
    {
        var root = SceneKit.Root("Logo");
        SceneKit.Add<LogoSceneLoader>("LogoSceneLoader", root.transform);
        root.SetActive(true);
    }

    public static void ToolsScene()
    {
        var root = SceneKit.Root("Tools");
        var t = root.transform;

        // The camera sits 20 units up and 80 back, and LookAt turns it to face the origin.
        var camera = SceneKit.Make("Main Camera", t, new Vector3(0, 20, -80));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.LookAt(Vector3.zero);

        var brick = SceneKit.Prefab("TowerBrick");
        SceneKit.Renderer(brick, "Brick");
        var brickScript = brick.AddComponent<TowerBrick>();
        brickScript.bitMapColor = Color.white;
        brickScript.brickType = TowerBrickType.Normal;
        var constructor = SceneKit.Add<TowerConstructor>("TowerConstructor", t);
        constructor.towerBitMap = SceneKit.Bitmap(24, 20, Color.white);
        constructor.radialSlabCount = 24;
        constructor.slabHeight = 10;
        // The brick script configured just above is the only entry in the constructor's prefab
        // list.
        constructor.towerBricksPrefabs = new[] { brickScript };

        var angles = SceneKit.Add<AngleDiffTest>("AngleDiffTest", t);
        angles.a = SceneKit.Make("A", angles.transform).transform;
        angles.b = SceneKit.Make("B", angles.transform).transform;
        // B gets its local rotation from SceneKit.Yaw(30), while A keeps its default, so the pair
        // starts with different rotations.
        angles.b.localRotation = SceneKit.Yaw(30);

        var performance = SceneKit.Make("ComponentCallPerformanceTest", t);
        SceneKit.Renderer(performance, "Test");
        performance.AddComponent<ComponentCallPerformanceTest>();

        var rotator = SceneKit.Add<Rotator>("Rotator", t);
        // Only the y component of rotationDir is non-zero.
        rotator.rotationDir = new Vector3(0, 90, 0);

        SceneKit.Add<SimpleCameraRotate>("SimpleCameraRotate", t);

        var painted = SceneKit.Make("VertexColorController", t);
        painted.AddComponent<MeshFilter>().sharedMesh = SceneKit.Quad();
        painted.AddComponent<VertexColorController>().color = Color.red;

        SceneKit.Add<ScaleThrobbingAnimation>("ScaleThrobbingAnimation", t);

        var crumbler = SceneKit.Add<Crumbler>("Crumbler", t);
        crumbler.cubesParent = SceneKit.Make("Cubes", crumbler.transform).transform;
        // This makes a grid of 3 rows by 4 columns, 12 cubes in all. With x = column - 1.5, the
        // columns sit at -1.5, -0.5, 0.5 and 1.5 around the parent, and y is the row from 0 to 2.
        // Names join row and column, so row 1, column 2 is "Cube12".
        for (int row = 0; row < 3; row++)
        {
            for (int column = 0; column < 4; column++)
            {
                SceneKit.Make("Cube" + row + column, crumbler.cubesParent, new Vector3(column - 1.5f, row, 0));
            }
        }

        SceneKit.Add<GameCenterController>("GameCenterController", t);
        // FBTest's button logs in through the scene's FacebookController.
        SceneKit.Add<FacebookController>("FacebookController", t);
        SceneKit.Add<FBTest>("FBTest", t);
        SceneKit.Add<FacebookTest>("FacebookTest", t);

        root.SetActive(true);
    }

    public static void SphereScene()
    {
        var root = SceneKit.Root("Spheres");
        var t = root.transform;

        // There is no LookAt here, so this camera keeps its default rotation.
        var camera = SceneKit.Make("Main Camera", t, new Vector3(0, 0, -30));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        // The four balls lie on the x axis at -6, 0, 5 and 11. Only "Player" has isPlayer set.
        Sphere(t, "Small", -6, 1, false);
        Sphere(t, "Player", 0, 2, true);
        Sphere(t, "Medium", 5, 1.5f, false);
        Sphere(t, "Big", 11, 3, false);

        root.SetActive(true);
    }

    // A ball whose mass is its area, as SphereController reckons it.
    static void Sphere(Transform parent, string name, float x, float scale, bool isPlayer)
    {
        var go = SceneKit.Make(name, parent, new Vector3(x, 0, 0));
        go.transform.localScale = Vector3.one * scale;
        // Mass is (scale/2)² · π / 10, which is the area of a circle with radius scale/2, divided
        // by 10. For example, Player at scale 2 gives 1 · π / 10 ≈ 0.314, and Big at scale 3 gives
        // 2.25 · π / 10 ≈ 0.707.
        go.AddComponent<Rigidbody2D>().mass = Mathf.Pow(scale / 2, 2) * Mathf.PI / 10;
        go.AddComponent<SphereController>().isPlayer = isPlayer;
    }
}
