/*
 * Places the main camera for each game phase held in cameraState. The menu, wait, close-up and
 * pool entry points snap the camera to preset transforms. In LateUpdate, followRun puts the camera
 * on a child of runFollowerTransform, moved along the spline to the player's percent and shifted
 * by the player's lane offset, while followFly tracks a rig that copies the player's pose. Run/fly
 * transitions set smoothTimeCount so both branches run and blend between the two rigs, and
 * LerpCameraFOV eases the field of view.
 */
using Dreamteck.Splines;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraCtrl : MonoBehaviour
{
    public enum CameraState
    {
        menu,
        wait,
        followRun,
        followFly,
        closeUp,
        swim,
    }

    Camera mainCamera;
    CameraState _cameraState;
    public CameraState cameraState
    {
        get { return _cameraState; }
        set 
        { 
            // Assigns only on change and has no other effect, so setting the same state is a
            // no-op.
            if (_cameraState != value)
            {
                _cameraState = value;
            }
        }
    }

    public Transform menuTransform;
    public Transform waitTransform;
    public Transform closeUpTransform;
    public Transform swimPoolTransform;
    public Transform runFollowerTransform;
    public Transform flyFollowerTransform;
    public SplineFollower playerFollower;
    public SplineFollower cameraFollower;
    public SplineFollower closeUpFollower;
    public SplineFollower swimPoolFollower;
    public Transform swimPoolAnchor1;
    public Transform swimPoolAnchor2;
    public Transform playerTrans;

    static public CameraCtrl Instance;

    private void Awake()
    {
        Instance = this;
        mainCamera = Camera.main;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public void InitMenu()
    {
        cameraState = CameraState.menu;
        mainCamera.transform.position = menuTransform.position;
        mainCamera.transform.eulerAngles = menuTransform.eulerAngles;
    }

    public void WaitForRun()
    {
        cameraState = CameraState.wait;
        mainCamera.transform.position = waitTransform.position;
        mainCamera.transform.eulerAngles = waitTransform.eulerAngles;
    }

    public void StartRun()
    {
        cameraState = CameraState.followRun;
        // Stopping the running lerp first keeps two lerps from pulling the field of view toward
        // different targets.
        StopCoroutine("LerpCameraFOV");
        StartCoroutine("LerpCameraFOV", 50);
    }

    public void RunToFly()
    {
        cameraState = CameraState.followFly;
        StopCoroutine("LerpCameraFOV");
        StartCoroutine("LerpCameraFOV", 60);
        // While smoothTimeCount is above zero LateUpdate runs both the run and fly blocks and
        // blends the two rigs.
        smoothTimeCount = smoothTotalTime;
    }

    public void FlyToRun()
    {
        cameraState = CameraState.followRun;
        StartCoroutine(wait());
        smoothTimeCount = smoothTotalTime;
    }

    IEnumerator wait()
    {
        // The narrowing starts 0.3 s after the switch, in scaled time.
        yield return new WaitForSeconds(0.3f);
        StopCoroutine("LerpCameraFOV");
        StartCoroutine("LerpCameraFOV", 50);
    }

    public void RunToCloseUp()
    {
        cameraState = CameraState.closeUp;
        // Scaled time stops, so deltaTime-driven motion and WaitForSeconds pause, while LateUpdate
        // keeps aiming the camera at the player.
        Time.timeScale = 0;
        mainCamera.transform.position = closeUpTransform.position;
        mainCamera.transform.eulerAngles = closeUpTransform.eulerAngles;
        closeUpFollower.autoFollow = true;
    }

    public void CloseUpToPool()
    {
        cameraState = CameraState.swim;
        mainCamera.transform.position = swimPoolTransform.position;
        mainCamera.transform.LookAt(playerTrans.transform);
        swimPoolFollower.autoFollow = true;
    }

    public void BackToMenu()
    {
        cameraState = CameraState.menu;
    }

    private float smoothTime = 0.2f;
    private Vector3 velocity = Vector3.zero;
    float smoothTimeCount;
    float smoothTotalTime;
    private void LateUpdate()
    {
        // Counts the blend down; t = 1 − count / total rises from 0 to 1, e.g. half the time left
        // gives 0.5.
        if (smoothTimeCount > 0)
        {
            smoothTimeCount -= Time.deltaTime;
        }
        if (cameraState == CameraState.followRun || smoothTimeCount > 0)
        {
            // cameraFollower mirrors the player's spline percent, so the run rig follows the track
            // and not the player's body.
            cameraFollower.SetPercent(playerFollower.result.percent);
            // Lane offset in degrees becomes local x, e.g. rotationOffset.z 40 gives 0.4; y and z
            // keep their set values.
            Vector3 lanePosition = new Vector3(playerFollower.motion.rotationOffset.z * 0.01f, runFollowerTransform.GetChild(0).localPosition.y, runFollowerTransform.GetChild(0).localPosition.z);
            runFollowerTransform.GetChild(0).localPosition = lanePosition;

            if (smoothTimeCount > 0)
            {
                mainCamera.transform.position = Vector3.Lerp(runFollowerTransform.GetChild(0).position, flyFollowerTransform.GetChild(0).position, 1 - smoothTimeCount / smoothTotalTime);
                mainCamera.transform.eulerAngles = Vector3.Lerp(runFollowerTransform.GetChild(0).eulerAngles, flyFollowerTransform.GetChild(0).eulerAngles, 1 - smoothTimeCount / smoothTotalTime);
            }
            else
            {
                this.mainCamera.transform.position = runFollowerTransform.GetChild(0).position;
                this.mainCamera.transform.eulerAngles = runFollowerTransform.GetChild(0).eulerAngles;
            }
        }
        // This block runs after the run block, so during a blend its result is the one the camera
        // keeps.
        if (cameraState == CameraState.followFly || smoothTimeCount > 0)
        {
            // The fly rig copies the player's world pose, so its child holds a fixed offset from
            // the player.
            this.flyFollowerTransform.transform.position = playerTrans.transform.position;
            this.flyFollowerTransform.transform.eulerAngles = playerTrans.transform.eulerAngles;

            if (smoothTimeCount > 0)
            {
                mainCamera.transform.position = Vector3.Lerp(flyFollowerTransform.GetChild(0).position, runFollowerTransform.GetChild(0).position, 1 - smoothTimeCount / smoothTotalTime);
                mainCamera.transform.eulerAngles = Vector3.Lerp(flyFollowerTransform.GetChild(0).eulerAngles, runFollowerTransform.GetChild(0).eulerAngles, 1 - smoothTimeCount / smoothTotalTime);
            }
            else
            {
                this.mainCamera.transform.position = flyFollowerTransform.GetChild(0).position;
                this.mainCamera.transform.eulerAngles = flyFollowerTransform.GetChild(0).eulerAngles;
            }
        }
        if (cameraState == CameraState.closeUp)
        {
            this.mainCamera.transform.position = this.closeUpTransform.position;
            this.mainCamera.transform.LookAt(playerTrans.transform);
        }
        if (cameraState == CameraState.swim)
        {
            // Anchor1 is turned toward the player first, then the camera copies anchor2's pose.
            this.swimPoolAnchor1.LookAt(playerTrans.transform);
            this.mainCamera.transform.position = this.swimPoolAnchor2.position;
            this.mainCamera.transform.eulerAngles = this.swimPoolAnchor2.eulerAngles;
        }
        
    }

    IEnumerator LerpCameraFOV(float targetFOV)
    {
        // Closes 3% of the gap per frame, e.g. 60 to 50 takes about 152 frames to get within 0.1.
        while (Mathf.Abs(mainCamera.fieldOfView - targetFOV) > 0.1f)
        {
            mainCamera.fieldOfView = Mathf.Lerp(mainCamera.fieldOfView, targetFOV, 0.03f);
            yield return null;
        }
    }
}
