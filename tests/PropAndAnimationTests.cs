using UnityEngine;
using Xunit;

public class PropAndAnimationTests : SceneTest
{
    private static Rigidbody Crate { get { return GameObject.Find("Crate").GetComponent<Rigidbody>(); } }

    private static void Hit(string Name, Collider By)
    {
        GameObject.Find(Name).SendMessage("OnCollisionEnter", new Collision(By));
    }

    [Fact]
    public void APlayerHitUnfreezesThePropOnceAndRestoresThePlayersVelocity()
    {
        // Three props are hidden until a level is entered.
        Assert.Equal(3, UnfreezeManager.Instance.UnfreezeRigidbodies.Length);
        Assert.False(Crate.GetComponent<Renderer>().enabled);
        EnterLevel();
        Assert.True(Crate.GetComponent<Renderer>().enabled && Crate.isKinematic);

        // One frame runs at 10 before the velocity is zeroed; the hit then puts back that 10.
        Car.SelfRigidbody.velocity = new Vector3(0, 0, 10);
        Frames(1);
        Car.SelfRigidbody.velocity = Vector3.zero;
        Hit("Crate", Car.Container.GetComponent<Collider>());
        Assert.False(Crate.isKinematic);
        Near(new Vector3(0, 0, 10), Car.SelfRigidbody.velocity);

        // A second hit changes nothing, because the prop unfreezes only once.
        Car.SelfRigidbody.velocity = Vector3.zero;
        Hit("Crate", Car.Container.GetComponent<Collider>());
        Near(Vector3.zero, Car.SelfRigidbody.velocity);
    }

    [Fact]
    public void OnlyThePlayerLayerUnfreezesAndHidingResetsTheProp()
    {
        // The cone is not on the player layer, so the barrel stays kinematic.
        Hit("Barrel", GameObject.Find("Cone").GetComponent<Collider>());
        Assert.True(GameObject.Find("Barrel").GetComponent<Rigidbody>().isKinematic);

        Vector3 Spawn = Crate.position;
        Hit("Crate", Car.Container.GetComponent<Collider>());
        Crate.velocity = new Vector3(0, 0, 30);
        Frames(30);
        GameObject CrateObject = Crate.gameObject;
        // Hiding and showing again puts the prop back at its spawn, kinematic.
        CrateObject.SetActive(false);
        Frames(1);
        CrateObject.SetActive(true);
        Frames(1);
        Near(Spawn, Crate.position);
        Assert.True(Crate.isKinematic);
    }

    [Fact]
    public void LayerRenderDistancesDoubleAboveTier1()
    {
        // Twice the 200 used at Tier1.
        Assert.Equal(400f, Cam.MainCamera.layerCullDistances[LayerMask.NameToLayer("Water")]);
        // An entry whose layer is not defined is passed over.
        SceneBuilder.Build();
        GameObject.Find("Main Camera").GetComponent<LimitRenderDistance>().RenderLimitData.Insert(0, new LayerRenderLimitData { LayerName = "Undefined" });
        Frames(1);
        Assert.Equal(400f, Cam.MainCamera.layerCullDistances[LayerMask.NameToLayer("Water")]);
    }

    [Fact]
    public void RotationAnimationsTurnAndKeepUprightHolds()
    {
        Transform Blades = GameObject.Find("Windmill").GetComponent<RotationAnimations>().RotatingObjects[0];
        Transform Sign = GameObject.Find("Road Sign").transform;
        Frames(59);
        Near(Quaternion.Euler(0, 0, 45) * Vector3.right, Blades.right);
        Sign.Rotate(new Vector3(10, 20, 30));
        Frames(1);
        // The sign is turned back to its upright rotation despite the tilt.
        Near(Quaternion.Euler(0, 180, 90) * Vector3.forward, Sign.forward);
        Near(Quaternion.Euler(0, 180, 90) * Vector3.right, Sign.right);
    }

    [Fact]
    public void TextureAnimatorsScrollEveryFrameSkipFrame()
    {
        Frames(59);
        Vector2 River = GameObject.Find("River").GetComponent<Renderer>().material.mainTextureOffset;
        Vector2 Waterfall = GameObject.Find("Waterfall").GetComponent<Renderer>().material.mainTextureOffset;
        Vector2 Lake = GameObject.Find("Lake").GetComponent<Renderer>().material.mainTextureOffset;
        // The river scrolls 0.5 along x.
        Assert.Equal(0.5f, River.x, 3);
        // 60 frames with frameSkip 3 give 20 steps, vertical, at Speed.x.
        Assert.Equal(0f, Waterfall.x);
        Assert.Equal(20 * 0.5f / 60f, Waterfall.y, 3);
        // The lake follows cosines: 0.1 cos 1 on x and 0.05 cos 2 on y.
        Assert.Equal(Mathf.Cos(1f) * 0.1f, Lake.x, 3);
        Assert.Equal(Mathf.Cos(2f) * 0.05f, Lake.y, 3);
    }
}
