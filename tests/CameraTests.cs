/*
 * Runs the scene built by SceneTest frame by frame and checks where the camera manager puts the
 * main camera relative to the active car's third-person target. It covers the numbered camera
 * angles, pitch tilt, field of view, far clip and skybox settings, the underwater overlay,
 * teleports and a velocity override. DriveAtAngle enters map 0, gives the car a speed of 10 along
 * z, sets the angle both as a field and through SetCameraAngle, and runs 30 frames so the camera
 * has settled before anything is measured. Positions are compared with Near, which allows a
 * distance of 0.01.
 */
using UnityEngine;
using Xunit;

public class CameraTests : SceneTest
{
    private static void DriveAtAngle(int Angle)
    {
        EnterLevel();
        Car.SelfRigidbody.velocity = new Vector3(0, 0, 10);
        Cam.CameraAngle = Angle;
        Cam.SetCameraAngle(Angle);
        Frames(30);
    }

    /// <summary>
    /// Each row is an angle and the offset from the target where the camera must rest while the car
    /// drives along +z: angle 0 is 3 up and 6 back, angle 2 is 2.5 left, up and back, and angle 3
    /// is 7 up and 15 back.
    /// </summary>
    [Theory]
    [InlineData(0, 0f, 3f, -6f)]
    [InlineData(2, -2.5f, 2.5f, -2.5f)]
    [InlineData(3, 0f, 7f, -15f)]
    public void FollowAnglesSitBehindTheVehicle(int Angle, float X, float Y, float Z)
    {
        DriveAtAngle(Angle);
        Near(Target.position + new Vector3(X, Y, Z), Cam.MainCamera.transform.position);
    }

    [Fact]
    public void FirstPersonAndCinematicAngles()
    {
        DriveAtAngle(1);
        // Angle 1 puts the camera exactly on the first-person transform rather than at an offset
        // from the target.
        Near(Car.Camera1stPersonTransform.position, Cam.MainCamera.transform.position);

        // Settling at angle 3 first, 7 above the target, gives the single frame at angle 4 a known
        // start, so the bounds require a rise past 7 that falls short of 10.
        DriveAtAngle(3);
        Cam.CameraAngle = 4;
        Frames(1);
        // Angle 4 trails: one frame moves only part of the way up to its goal 10 above the target.
        float Height = Cam.MainCamera.transform.position.y - Target.position.y;
        Assert.InRange(Height, 7.05f, 9.5f);
    }

    [Fact]
    public void PitchTiltStartsPast25DegreesAndHoldsDownTo15()
    {
        DriveAtAngle(0);
        // Pitching the car 30 degrees raises the camera from 3 to 3.9 above the target. At 20
        // degrees, between 15 and 25, the raised height must hold, and only 10 degrees brings it
        // back to 3. Heights are compared to two decimal places.
        Car.Container.transform.rotation = Quaternion.Euler(30, 0, 0);
        Frames(30);
        Assert.Equal(3.9f, Cam.MainCamera.transform.position.y - Target.position.y, 2);
        Car.Container.transform.rotation = Quaternion.Euler(20, 0, 0);
        Frames(30);
        Assert.Equal(3.9f, Cam.MainCamera.transform.position.y - Target.position.y, 2);
        Car.Container.transform.rotation = Quaternion.Euler(10, 0, 0);
        Frames(30);
        Assert.Equal(3f, Cam.MainCamera.transform.position.y - Target.position.y, 2);
    }

    [Fact]
    public void NextCameraAngleShowsItsMessageHalvesTheFOVAndSaves()
    {
        EnterLevel();
        Cam.SetCameraFOV(90f);
        Cam.NextCameraAngle();
        Assert.Equal(1, Cam.CameraAngle);
        Assert.Equal("1st Person Camera", IngameMessageManager.Instance.MessageLabel.text);
        Assert.True(IngameMessageManager.Instance.MessageLabel.gameObject.activeSelf);
        // First person narrows the set 90 degrees to 75: the 30 above 60 is halved, giving 60 +
        // 15.
        Assert.Equal(75f, Cam.MainCamera.fieldOfView);
        Assert.Equal(1, PlayerPrefs.GetInt("CameraAngle"));
        // 61 frames are enough for the message label to be hidden again.
        Frames(61);
        Assert.False(IngameMessageManager.Instance.MessageLabel.gameObject.activeSelf);

        // Angle 4 wraps to 0, where the full field of view of 90 applies again.
        Cam.CameraAngle = 4;
        Cam.NextCameraAngle();
        Assert.Equal(0, Cam.CameraAngle);
        Assert.Equal(90f, Cam.MainCamera.fieldOfView);
    }

    [Fact]
    public void ViewSettingsHalveOnlyThePartAbove60()
    {
        Cam.SetCameraFOV(90f);
        Assert.Equal(90f, Cam.MainCamera.fieldOfView);
        // Halving turns 90 into 60 + (90 - 60) / 2 = 75.
        Cam.UpdateFOV(true);
        Assert.Equal(75f, Cam.MainCamera.fieldOfView);
        // Halving is still on, so 40 becomes 60 + (40 - 60) / 2 = 50, and the same formula works
        // below 60 as well.
        Cam.SetCameraFOV(40f);
        Assert.Equal(50f, Cam.MainCamera.fieldOfView);
        Cam.SetCameraFarViewDistance(500f);
        Cam.SetSkyboxScale(new Vector3(2, 2, 2));
        Assert.Equal(500f, Cam.MainCamera.farClipPlane);
        Near(new Vector3(2, 2, 2), Cam.Skybox.localScale);
    }

    [Fact]
    public void UnderwaterOverlayFollowsTheCameraHeight()
    {
        // At y -5 the overlay shows and at y 5 it hides, and one frame is enough for each switch.
        Cam.MainCamera.transform.position = new Vector3(0, -5, 0);
        Frames(1);
        Assert.True(Cam.UnderwaterUIOverlay.activeSelf);
        Cam.MainCamera.transform.position = new Vector3(0, 5, 0);
        Frames(1);
        Assert.False(Cam.UnderwaterUIOverlay.activeSelf);
    }

    [Fact]
    public void SeamlessTeleportDropsTheCarOnTheGroundAndMovesTheCamera()
    {
        DriveAtAngle(0);
        Vector3 CarBefore = Car.Container.transform.position;
        Vector3 CameraBefore = Cam.MainCamera.transform.position;
        // The y of 5 in the teleport point is not kept: car and camera both move 100 along x only,
        // the car keeps its speed of 10 along z, and one frame later the camera is back at its
        // usual offset of 3 up and 6 back.
        Game.SeamlessTeleport(new Vector3(100, 5, 0));
        Near(CarBefore + new Vector3(100, 0, 0), Car.Container.transform.position);
        Near(CameraBefore + new Vector3(100, 0, 0), Cam.MainCamera.transform.position);
        Near(new Vector3(0, 0, 10), Car.SelfRigidbody.velocity);
        Frames(1);
        Near(Target.position + new Vector3(0, 3, -6), Cam.MainCamera.transform.position);
    }

    [Fact]
    public void CameraHoldsWhileTheTargetIsStill50FromATeleport()
    {
        DriveAtAngle(0);
        // Only the camera manager is told of the teleport and the car is not moved, so the camera
        // must stay in place for the next 10 frames.
        Cam.SeamlessTeleport(new Vector3(100, 0, 0));
        Vector3 Held = Cam.MainCamera.transform.position;
        Frames(10);
        Near(Held, Cam.MainCamera.transform.position);
    }

    [Fact]
    public void VelocityOverrideTurnsTheHeading()
    {
        DriveAtAngle(0);
        // An override heading along +x makes the camera trail the target along -x within 180
        // frames, although the car still moves along z. Turning the override off returns the
        // camera to trail along -z. The 5.9 bound leaves a margin below the follow distance of 6.
        Cam.EnableOverrideVelocity(new Vector3(1, 0, 0));
        Frames(180);
        Assert.True(Cam.MainCamera.transform.position.x - Target.position.x < -5.9f);
        Cam.DisableOverrideVelocity();
        Frames(180);
        Assert.True(Cam.MainCamera.transform.position.z - Target.position.z < -5.9f);
    }
}
