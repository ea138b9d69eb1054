/*
 * Drives the main camera for menu and in-game play. LateUpdate picks a placement routine from the
 * CameraAngle index (0, 2, 3 and 4 are chase views, 1 is first person) and then toggles the
 * underwater overlay from the water handler. UpdateIngameCam smooths a heading from the followed
 * target's horizontal velocity, places the camera behind or beside it, and tilts it with
 * LookChangePercent as the target pitches. SetCameraMode resets FOV and near clip and pauses or
 * resumes menu music, while SetCameraAngle applies per-view FOV and saves the index that Start
 * reads back.
 */
using UnityEngine;
using Scripts.VehicleScripts;

public class CameraManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake only if still null, so the first CameraManager to wake stays the shared
    /// instance.
    /// </summary>
    public static CameraManager Instance;
    public Camera MainCamera;
    public Camera UICamera;
    public GameObject UnderwaterUIOverlay;
    /// <summary>
    /// View index 0 to 4, read by LateUpdate, UpdateIngameCam and SetCameraAngle, and stored under
    /// the "CameraAngle" PlayerPrefs key.
    /// </summary>
    public int CameraAngle;
    public WaterDetectionHandler MainCameraWaterDetectionHandler { get; set; }
    public CameraMode CurrentCameraMode { get; set; }
    /// <summary>
    /// Smoothed heading yaw in degrees from target velocity; it persists across frames so the
    /// heading holds while the target is slow or stopped.
    /// </summary>
    private float LastTargetAngle;
    private bool UnderwaterEffectActive;
    private bool IsHalfFOVMode;
    /// <summary>
    /// FOV set by SetCameraFOV before any halving; UpdateFOV halves only the part above 60.
    /// </summary>
    private float ActiveFOVFull = 60.0f;

    public enum CameraMode
    {
        Menu,
        Cutscene,
        Ingame
    }

    private Transform ActiveFollowTarget;
    public Transform Skybox;
    private Vector3 VelocityOverride;
    private bool UseVelocityOverride;

    private void Awake()
    {
        Instance = Instance == null ? this : Instance;
        // MainCamera must carry a WaterDetectionHandler, because LateUpdate reads it every frame
        // in every mode.
        MainCameraWaterDetectionHandler = MainCamera.GetComponent<WaterDetectionHandler>();
        SetCameraMode(CameraMode.Menu);
    }

    private void Start()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(SoundManager.SoundList.MenuMusic, 1);
        }

        // Replaces the serialized CameraAngle only when SetCameraAngle has saved a value before.
        if (PlayerPrefs.HasKey("CameraAngle"))
        {
            CameraAngle = PlayerPrefs.GetInt("CameraAngle");
        }
    }

    /// <summary>
    /// Stores the full FOV and reapplies the current half mode, so the direct fieldOfView write is
    /// immediately replaced by UpdateFOV's result.
    /// </summary>
    public void SetCameraFOV(float Amount)
    {
        ActiveFOVFull = Amount;
        MainCamera.fieldOfView = Amount;
        UpdateFOV(IsHalfFOVMode);
    }

    /// <summary>
    /// Keeps 60 as the base and scales only the excess: with ActiveFOVFull 80, half mode gives 60 +
    /// 20 × 0.5 = 70 and full mode gives 80; a value below 60 is halved toward 60 the same way.
    /// </summary>
    public void UpdateFOV(bool UseHalfed)
    {
        var Offset = ActiveFOVFull - 60;
        IsHalfFOVMode = UseHalfed;
        MainCamera.fieldOfView = 60 + (Offset * (UseHalfed ? 0.5f : 1.0f));
    }

    public void SetCameraFarViewDistance(float Distance)
    {
        MainCamera.farClipPlane = Distance;
    }

    public void SetSkyboxScale(Vector3 Scale)
    {
        Skybox.localScale = Scale;
    }

    /// <summary>
    /// Every mode change resets near clip to 0.1 and FOV to a plain 60; Cutscene leaves the menu
    /// music as it is.
    /// </summary>
    public void SetCameraMode(CameraMode RequestedMode)
    {
        CurrentCameraMode = RequestedMode;
        MainCamera.nearClipPlane = 0.1f;
        // Clears half mode first, because SetCameraFOV reapplies whatever half mode is current.
        UpdateFOV(false);
        SetCameraFOV(60.0f);
        switch (RequestedMode)
        {
            case CameraMode.Menu:
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.UnPauseSound(SoundManager.SoundList.MenuMusic);
                }
                break;
            case CameraMode.Ingame:
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.PauseSound(SoundManager.SoundList.MenuMusic);
                }
                break;
        }
    }

    private void LateUpdate()
    {
        switch (CurrentCameraMode)
        {
            case CameraMode.Ingame:
                // Views 0, 2 and 3 snap with a lerp factor of 1 each frame; view 4 lerps by 3 ×
                // deltaTime so the camera trails. An index outside 0 to 4 leaves the camera
                // unmoved.
                switch (CameraAngle)
                {
                    case 0:
                    case 2:
                        UpdateIngameCam(MainCamera.transform, ActiveFollowTarget, Vector3.zero);
                        break;
                    case 3:
                        UpdateIngameCam(MainCamera.transform, ActiveFollowTarget, Vector3.zero);
                        break;
                    case 4:
                        UpdateIngameCam(MainCamera.transform, ActiveFollowTarget, Vector3.zero, Time.deltaTime * 3);
                        break;
                    case 1:
                        // First person copies the vehicle's first-person anchor position directly
                        // and eases rotation toward it at 8 × deltaTime.
                        MainCamera.transform.position = VehicleManager.Instance.GetActiveVehicle().Camera1stPersonTransform.position;
                        MainCamera.transform.rotation = Quaternion.Lerp(MainCamera.transform.rotation, VehicleManager.Instance.GetActiveVehicle().Camera1stPersonTransform.rotation, 8.0f * Time.deltaTime);
                        break;
                }
                break;
            case CameraMode.Menu:
                break;
        }

        // SetUnderwaterEffects only touches the overlay when the state actually changes, so
        // calling it every frame is cheap.
        if (MainCameraWaterDetectionHandler.IsInWater == true)
        {
            SetUnderwaterEffects(true);
        }
        else
        {
            SetUnderwaterEffects(false);
        }
    }

    /// <summary>
    /// Pitch offset kept between -1 and 0.3; it moves the camera height by 3 units per unit and its
    /// pitch by 10 degrees per unit.
    /// </summary>
    private float LookChangePercent;

    public void SetUnderwaterEffects(bool Active)
    {
        if (UnderwaterEffectActive != Active)
        {
            UnderwaterUIOverlay.SetActive(Active);
            UnderwaterEffectActive = Active;
        }
    }

    /// <summary>
    /// Shifts LastPosition along with the camera so the next velocity sample in UpdateIngameCam
    /// sees no jump; HasBeenTeleported makes it skip frames until the target is within 50 units of
    /// the shifted history.
    /// </summary>
    public void SeamlessTeleport(Vector3 Movement)
    {
        LastPosition += Movement;
        MainCamera.transform.position += Movement;
        HasBeenTeleported = true;
    }

    /// <summary>
    /// WantedVelocity is treated as a per-frame displacement, since it is divided by
    /// unscaledDeltaTime, and heading smoothing becomes five times faster (25 instead of 5).
    /// </summary>
    public void EnableOverrideVelocity(Vector3 WantedVelocity)
    {
        UseVelocityOverride = true;
        VelocityOverride = WantedVelocity;
    }

    public void DisableOverrideVelocity()
    {
        UseVelocityOverride = false;
    }

    private Vector3 LastPosition = Vector3.zero;
    private Vector3 LastVelocity = Vector3.zero;
    /// <summary>
    /// Needs a non-null target, set through SetFollowTarget. A LerpValue of 1 snaps position and
    /// rotation to the computed goal; smaller values ease toward it.
    /// </summary>
    public void UpdateIngameCam(Transform self, Transform target, Vector3 targetOffset, float LerpValue = 1f)
    {
        Vector3 targetVelocity = Vector3.zero;

        if (UseVelocityOverride == false)
        {
            // Frame displacement over unscaled time: a 0.5 unit move in a 1/60 s frame gives 30
            // units per second.
            targetVelocity = ((target.position + targetOffset) - LastPosition) / (Time.unscaledDeltaTime);
        }
        else
        {
            targetVelocity = VelocityOverride / (Time.unscaledDeltaTime);
        }

        // After a teleport the whole update is skipped while the target is still 50 or more units
        // from LastPosition; once it is closer the flag clears and tracking resumes.
        if (HasBeenTeleported == true)
        {
            if (Vector3.Distance(target.position, LastPosition) >= 50.0f)
            {
                return;
            }
            HasBeenTeleported = false;
        }

        LastPosition = target.position + targetOffset;
        // Only horizontal motion steers the heading, so climbing or falling does not turn the
        // camera.
        targetVelocity.y = 0.0f;

        // Below 1 unit per second the heading is left unchanged, so a stopped target keeps its
        // last direction.
        if (targetVelocity.magnitude > 1.0f)
        {
            LastVelocity = Vector3.Lerp(LastVelocity, targetVelocity, (UseVelocityOverride ? 25.0f : 5.0f) * Time.unscaledDeltaTime);
            // Atan2(x, z) gives the yaw whose forward matches the velocity: (1, 0, 0) gives 90
            // degrees and (0, 0, 1) gives 0.
            LastTargetAngle = Mathf.Atan2(LastVelocity.x, LastVelocity.z) * Mathf.Rad2Deg;
        }

        float targetHeight = target.position.y + targetOffset.y;
        switch (CameraAngle)
        {
            case 0:
                targetHeight += 3f;
                break;
            case 2:
                targetHeight += 2.5f;
                break;
            case 3:
                targetHeight += 7f;
                break;
            case 4:
                targetHeight += 10f;
                break;
        }

        float wantedAngle = self.eulerAngles.y;
        // The camera's own yaw eases toward LastTargetAngle at 3 × unscaled delta, a second layer
        // of lag after the velocity smoothing.
        wantedAngle = Mathf.LerpAngle(wantedAngle, LastTargetAngle, 3.0f * Time.unscaledDeltaTime);

        Vector3 finalPosition = target.position;
        Quaternion GoalRotation = Quaternion.Euler(0, wantedAngle, 0);
        switch (CameraAngle)
        {
            case 0:
                finalPosition -= GoalRotation * Vector3.forward * 6;
                break;
            case 2:
                // The side view ignores the smoothed heading and offsets 2.5 units left and 2.5
                // units back along the vehicle anchor's own axes.
                Transform VehCamTargetTransform = VehicleManager.Instance.GetActiveVehicle().Camera3rdPersonTransform.transform;
                finalPosition += (-VehCamTargetTransform.right * 2.5f) + (-VehCamTargetTransform.forward * 2.5f);
                break;
            case 3:
            case 4:
                finalPosition -= GoalRotation * (Vector3.forward * 15f);
                break;
        }

        // Height comes from the per-view value, not the orbit, then LookChangePercent shifts it:
        // at -1 the camera drops 3 units, at 0.3 it rises 0.9.
        finalPosition.y = targetHeight;
        finalPosition.y += (LookChangePercent * 3.0f);

        self.position = Vector3.Lerp(self.position, finalPosition, LerpValue);

        // Aims at a point above the target: 0.75 higher for the side view, 5 for the far view, 1.5
        // otherwise.
        Quaternion finalRotation = Quaternion.LookRotation((target.position + targetOffset) + (Vector3.up * (CameraAngle == 2 ? 0.75f : CameraAngle == 3 ? 5f : 1.5f)) - self.position,
            Vector3.up);
        // Pitch is read in the 0 to 360 range, so values just above 0 and just below 360 are small
        // tilts in opposite directions.
        float XAngle = target.rotation.eulerAngles.x;
        // A yaw difference of up to 90 degrees means target and camera face roughly the same way;
        // beyond that the response to pitch is reversed.
        float VehicleYaw = Mathf.Abs(Mathf.DeltaAngle(target.rotation.eulerAngles.y, wantedAngle));
        float SmoothState = 2.0f * Time.unscaledDeltaTime;
        // Hysteresis: pitch must pass 25 degrees to start a look change, but once
        // LookChangePercent is nonzero the limit drops to 15, so wobbles near the limit do not
        // make it flicker.
        float AngleClamp = LookChangePercent == 0.0f ? 25.0f : 15.0f;

        // Each branch moves LookChangePercent by 2 × unscaled delta per frame, clamped to -1 and
        // 0.3; with no strong pitch it decays back to exactly 0 from either side.
        if (VehicleYaw <= 90.0f)
        {
            if (XAngle >= AngleClamp && XAngle <= 180.0f)
            {
                LookChangePercent = (LookChangePercent + SmoothState) >= 0.3f ? 0.3f : (LookChangePercent + SmoothState);
            }
            else if (XAngle <= (360.0f - AngleClamp) && XAngle > 180.0f)
            {
                LookChangePercent = (LookChangePercent - SmoothState) <= -1.0f ? -1.0f : (LookChangePercent - SmoothState);
            }
            else if (LookChangePercent > 0.0f)
            {
                LookChangePercent = (LookChangePercent - SmoothState) <= 0.0f ? 0.0f : (LookChangePercent - SmoothState);
            }
            else if (LookChangePercent < 0.0f)
            {
                LookChangePercent = (LookChangePercent + SmoothState) >= 0.0f ? 0.0f : (LookChangePercent + SmoothState);
            }
        }
        else
        {
            if (XAngle >= AngleClamp && XAngle <= 180.0f)
            {
                LookChangePercent = (LookChangePercent - SmoothState) <= -1.0f ? -1.0f : (LookChangePercent - SmoothState);
            }
            else if (XAngle <= (360.0f - AngleClamp) && XAngle > 180.0f)
            {
                LookChangePercent = (LookChangePercent + SmoothState) >= 0.3f ? 0.3f : (LookChangePercent + SmoothState);
            }
            else if (LookChangePercent > 0.0f)
            {
                LookChangePercent = (LookChangePercent - SmoothState) <= 0.0f ? 0.0f : (LookChangePercent - SmoothState);
            }
            else if (LookChangePercent < 0.0f)
            {
                LookChangePercent = (LookChangePercent + SmoothState) >= 0.0f ? 0.0f : (LookChangePercent + SmoothState);
            }
        }

        // Extra pitch of LookChangePercent × 10 degrees, from -10 at -1 to +3 at 0.3.
        finalRotation *= Quaternion.Euler(new Vector3(LookChangePercent * 10.0f, 0, 0));

        self.rotation = Quaternion.Lerp(self.rotation, finalRotation, LerpValue);
    }

    /// <summary>
    /// Must be set before entering Ingame mode with views 0, 2, 3 or 4, because UpdateIngameCam
    /// reads the target every frame.
    /// </summary>
    public void SetFollowTarget(Transform Target)
    {
        ActiveFollowTarget = Target;
    }

    private bool HasBeenTeleported = false;

    /// <summary>
    /// Works from the CameraAngle field: any value outside 0 to 4 becomes 0, so NextCameraAngle
    /// moving 4 to 5 wraps to 0. In Ingame mode it applies the near clip and FOV for that view
    /// (half FOV only for first person) and, when IsUserSet, shows the view name for one second;
    /// the index is saved in every mode.
    /// </summary>
    public void SetCameraAngle(int AngleID, bool IsUserSet = false)
    {
        if (CameraAngle < 0 || CameraAngle >= 5)
        {
            CameraAngle = 0;
        }

        switch (CurrentCameraMode)
        {
            case CameraMode.Ingame:
                switch (CameraAngle)
                {
                    case 0:
                        MainCamera.nearClipPlane = 0.1f;
                        UpdateFOV(false);
                        if (IsUserSet == true)
                        {
                            IngameMessageManager.Instance.ShowMessage("3rd Person Camera", 1.0f, 0.2f);
                        }
                        break;
                    case 1:
                        MainCamera.nearClipPlane = 0.1f;
                        UpdateFOV(true);
                        if (IsUserSet == true)
                        {
                            IngameMessageManager.Instance.ShowMessage("1st Person Camera", 1.0f, 0.2f);
                        }
                        break;
                    case 2:
                        MainCamera.nearClipPlane = 0.1f;
                        UpdateFOV(false);
                        if (IsUserSet == true)
                        {
                            IngameMessageManager.Instance.ShowMessage("Side Camera", 1.0f, 0.2f);
                        }
                        break;
                    case 3:
                        MainCamera.nearClipPlane = 0.1f;
                        UpdateFOV(false);
                        if (IsUserSet == true)
                        {
                            IngameMessageManager.Instance.ShowMessage("Far Camera", 1.0f, 0.2f);
                        }
                        break;
                    case 4:
                        MainCamera.nearClipPlane = 0.1f;
                        UpdateFOV(false);
                        if (IsUserSet == true)
                        {
                            IngameMessageManager.Instance.ShowMessage("Cinematic Chase Camera", 1.0f, 0.2f);
                        }
                        break;
                }
                break;
        }

        PlayerPrefs.SetInt("CameraAngle", CameraAngle);
    }

    private bool HasCameraAngleBeenChangedThisSession = false;

    /// <summary>
    /// Increments first and relies on SetCameraAngle to wrap an out-of-range value to 0.
    /// </summary>
    public void NextCameraAngle()
    {
        HasCameraAngleBeenChangedThisSession = true;
        CameraAngle++;
        SetCameraAngle(CameraAngle, true);
    }
}
