// Stands in for the Unity scene file "TestAngle", the studio's test of the ballistic aim: a camera,
// the TestAngle object (its own velocity 15 and gravity -9.8) with its FromPoint and, 10 units to
// the right and 2 up, its TargetPoint, and the bullet prefab carrying TestBullet. A `click` fires a
// bullet. Built in code by Player.Run through TestAngleScene.Register().
using UnityEngine;
using static SceneWiring;

public static class TestAngleScene
{
    public static void Register()
    {
        EngineLoop.RegisterScene("TestAngle", Build);
    }

    static void Build()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(5f, 0f, -10f);

        TestAngle test = new GameObject("TestAngle").AddComponent<TestAngle>();
        test.FromPoint = Child(test.gameObject, "FromPoint").transform;
        test.TargetPoint = new GameObject("TargetPoint").transform;
        test.TargetPoint.position = new Vector3(10f, 2f, 0f);
        test.prefabBullet = Prefab("TestBullet", () =>
        {
            GameObject bullet = EngineLoop.NewPrefab("TestBullet");
            bullet.AddComponent<TestBullet>();
            return bullet;
        });
    }
}
