/*
 * Abstract MonoBehaviour base for scripted cutscenes: a subclass supplies DoCutscene, and the base
 * decides when it starts, runs it as a coroutine and restores gameplay afterwards. A cutscene is
 * armed by level load, by a player entering its trigger, or by SetTriggered, but only Execute
 * starts it, and only once per instance. TriggerCutscene switches StateManager to Cutscene, runs
 * DoCutscene next to a skip-polling coroutine, then switches back to Gameplay and calls
 * EndCutscene. The other members are helpers for DoCutscene to call or yield on; several of them
 * (camera moves, fades, click-to-continue text) read the shared skipp flag and finish early once S
 * is pressed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base Class für alle cutscenen. So ist jede Cutscene immer gleich aufgebaut und man muss sich nur noch um das eigentliche Script kümmern.
/// Da alles erstmal als Base Class funktioniert, ist auch jede System im Prinzip von der jeweiligen Cutscene abhängig.
/// Es ist also nicht möglich, anderen Objekten im Level austausch zu verschaffen.
/// </summary>
public abstract class CutsceneBase : MonoBehaviour
{
    /// <summary>
    /// How a cutscene gets armed. LEVELLOAD is handled in Start; the other two values are not read
    /// in this class, where a trigger entry or SetTriggered arms the cutscene whatever
    /// startCondition is.
    /// </summary>
    public enum CSCONDITIONS
    {
        TRIGGERENTER, LEVELLOAD, EXTERNALTRIGGER
    }

    public CSCONDITIONS startCondition;

    /// <summary>
    /// When false, EndCutscene returns at once, leaving skipp, playerTrigged and hasBeenTriggered
    /// set and the world and camera as the cutscene left them.
    /// </summary>
    [SerializeField] private bool endCutscene = true;

    //Delegates
    public delegate void TriggerdAppear(Vector3 _pos);
    public delegate void CutsceneStarted();
    public delegate void CutsceneEnd();

    //Storage
    private bool hasBeenTriggered = false;
    /// <summary>
    /// Set for good once Execute starts the cutscene, so each instance plays at most once.
    /// </summary>
    private bool hasBeenExecuted = false;
    /// <summary>
    /// Set by SetSkipp when S is pressed; helpers poll it to cut their animations short. Only
    /// EndCutscene clears it.
    /// </summary>
    private bool skipp = false;
    private IEnumerator gameplayCoroutine = null;
    private IEnumerator checkSkippCoroutine = null;


    //Events
    public static TriggerdAppear OnAppearTriggered;
    public static CutsceneStarted OnCutsceneStart;
    public static CutsceneEnd OnCutsceneEnd;
    /// <summary>
    /// Player component of the last collider that entered; AddDrink needs it, and it stays null
    /// when the cutscene was armed another way.
    /// </summary>
    public PlayerMovementTileBased playerTrigged;
    private void Start()
    {
        // Execute runs before Init here, so a LEVELLOAD cutscene has already been started when a
        // subclass's Init runs.
        if(startCondition == CSCONDITIONS.LEVELLOAD)
        {
            hasBeenTriggered = true;
            Execute();
        }

        Init();
    }

    public virtual void Init() { }

    /// <summary>
    /// Only arms the cutscene; Execute must still be called to play it.
    /// </summary>
    public void SetTriggered()
    {
        hasBeenTriggered = true;
    }

    public abstract IEnumerator DoCutscene();


    private void OnTriggerEnter(Collider other)
    {
        // Overwritten on every entry, so a later non-player collider sets it back to null, while
        // hasBeenTriggered stays set.
        playerTrigged = other.GetComponent<PlayerMovementTileBased>();
Debug.Log("PLAYER TRigGER");
        if (playerTrigged)
        {
            hasBeenTriggered = true;
        }
    }

    public void Execute()
    {
        // Needs an armed cutscene that has not played yet; calls in any other case do nothing.
        if (hasBeenTriggered && !hasBeenExecuted)
        {
            // Disabling the collider stops further trigger entries; the call fails with an
            // exception if this object has no BoxCollider.
            GetComponent<BoxCollider>().enabled = false;
            hasBeenExecuted = true;

            StartCoroutine(TriggerCutscene());
        }
    }

    public IEnumerator TriggerCutscene()
    {
        // Both enumerators are kept in fields so the exact instances can be stopped below.
        gameplayCoroutine = DoCutscene();
        checkSkippCoroutine = SetSkipp();

        // Runs in parallel with the cutscene, polling S once per frame.
        StartCoroutine(checkSkippCoroutine); //Must be executet
        StateManager.instance.ChangeState(GameStates.Cutscene);
        // Suspends until DoCutscene's enumerator finishes; skipping does not stop it directly, it
        // only makes the helpers it yields on return sooner.
        yield return gameplayCoroutine;

        StopCoroutine(gameplayCoroutine); //If cutscene ends propperly
        StopCoroutine(checkSkippCoroutine); //If cutscene ends propperly

        // The game always returns to Gameplay here, whatever state was active before the
        // cutscene.
        StateManager.instance.ChangeState(GameStates.Gameplay);
        EndCutscene();
    }

    public IEnumerator SetSkipp()
    {
        while (!skipp)
        {
            skipp = Input.GetKeyDown("s");
            yield return null;
        }
    }

    #region UTIL

    public void EndCutscene()
    {
        if (!endCutscene) return;

        // Reset so the skip flag and player reference don't carry into a later run;
        // hasBeenExecuted is not cleared, so Execute still won't replay this cutscene.
        skipp = false;
        playerTrigged = null;
        hasBeenTriggered = false;

        // Unfreezes the driver and hands the camera back to CameraController.
        Continue();
        TriggerGameplayCam();
    }

    /// <summary>
    /// Holds the world (enemies, bullets, platforms, triggers) while the cutscene plays, e.g. a
    /// fight it starts; the driver still runs the cutscenes.
    /// </summary>
    public void Pause() 
    { 
        // Looked up on every call; fails with an exception if no DriverLinearv02 exists in the
        // scene.
        FindObjectOfType<DriverLinearv02>().SetFreeze(true);
    }

    public void Continue() 
    { 
        FindObjectOfType<DriverLinearv02>().SetFreeze(false);
    }

    #endregion

    #region Camera

    /// <summary>
    /// Copies the pose and orthographic size of a placed camera onto the main camera after putting
    /// CameraController into cutscene mode.
    /// </summary>
    public void ApplyCam(Camera _cam)
    {
        CameraController.instance.SetMode(CameraController.CameraModes.CUTSCENEMODE);
        Camera.main.transform.position = _cam.transform.position;
        Camera.main.transform.rotation = _cam.transform.rotation;
        Camera.main.orthographicSize = _cam.orthographicSize;
    }

    public void LookAt(Transform _transform)
    {
        // Places the camera 3 units up and 3 units along +x from the target, then turns it to face
        // the target; the camera mode is not changed.
        Camera.main.transform.position = _transform.position + new Vector3(3, 3, 0);
        Camera.main.transform.LookAt(_transform);
    }

    #endregion

    #region Title

    public void ShowTitle(Sprite _sprite)
    {
        TitleManager.instance.SetImage(_sprite);
    }

    public void HideTitle()
    {
        TitleManager.instance.Hide();
    }

    #endregion

    #region Drinks
    public void UnlockDrinkMenu()
    {
        if (playerTrigged)
        {
        }
    }

    public void AddDrink(ToolBase drink)
    {
        // Only works if a player entered the trigger; for a LEVELLOAD cutscene playerTrigged stays
        // null and no drink is added.
        if (playerTrigged)
        {
            playerTrigged.GetComponent<ToolUserPlayer>().CollectItem(drink);
        }
    }

    #endregion

    #region Player

    /// <summary>
    /// Waits the given seconds and then one more frame.
    /// </summary>
    public IEnumerator Wait(float _sec)
    {
        yield return new WaitForSeconds(_sec);
        yield return null;
    }

    public IEnumerator WaitForClick()
    {
        bool clicked = false;

        while (!clicked)
        {
            // Polled once per frame; the coroutine ends on the first frame Fire1 goes down and
            // does not read skipp.
            clicked = Input.GetButtonDown("Fire1");
            yield return null;
        }
    }

    /// <summary>
    /// Moves the player linearly from its current spot toward aimPos in 1/speedMultiplyer seconds,
    /// e.g. 0.5 gives about 2 seconds; it plays Walk_Right whatever the direction and does not read
    /// skipp.
    /// </summary>
    public IEnumerator WalkTo(Vector3 aimPos, PlayerAnimation playerAnimation, float speedMultiplyer)
    {
        float progress = 0;
        Vector3 startPos = playerAnimation.transform.position;
        playerAnimation.PlayAnimation("Walk_Right");
        while (progress < 1f)
        {
            playerAnimation.transform.position = Vector3.Lerp(startPos, aimPos, progress);
            progress += Time.deltaTime * speedMultiplyer;
            yield return null;
        }
    }

    /// <summary>
    /// Eases position and rotation from _start to _end with InOutSine, while orthographic size goes
    /// linearly to the controller's initial size; at _speed 0.25 this takes about 4 seconds. A skip
    /// ends the loop, and the end values are snapped in either way.
    /// </summary>
    public IEnumerator MoveCamera(Transform _start, Transform _end, float _speed)
    {
        CameraController.instance.SetMode(CameraController.CameraModes.CUTSCENEMODE);
        Camera.main.transform.position = _start.position;
        Camera.main.transform.rotation = _start.rotation;
        float currOrtho = Camera.main.orthographicSize;
        float aimOrthoSize = CameraController.instance.GetInitOrthoSize();

        float progress = 0;
        float progressLerp = 0;
        while (progress < 1 && !skipp)
        {
            progressLerp = InOutSine(progress);

            Camera.main.transform.position = Vector3.Lerp(_start.position, _end.position, progressLerp);

            Camera.main.transform.rotation = Quaternion.Lerp(_start.rotation, _end.rotation, progressLerp);
            Camera.main.orthographicSize = Mathf.Lerp(currOrtho, aimOrthoSize, progress);
            progress += Time.deltaTime * _speed;
            yield return null;
        }
        Camera.main.transform.position = _end.position;
        Camera.main.transform.rotation = _end.rotation;
        Camera.main.orthographicSize = aimOrthoSize;
        yield return null;
    }

    /// <summary>
    /// Fades alpha from 1 to 0 over about one second, keeping the colour; progress grows before the
    /// lerp, so the first frame is already below full alpha, and the final assignment sets alpha 0
    /// even after a skip.
    /// </summary>
    public IEnumerator FadeOutSprite(SpriteRenderer sprite)
    {
        float progress = 0;

        while (progress < 1f && !skipp)
        {
            progress += Time.deltaTime;
            float alpha = Mathf.Lerp(1f, 0f, progress);
            Color col = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
            sprite.color = col;
            yield return null;
        }
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
    }

    /// <summary>
    /// Slides the controller's camera back to local position zero under its parent and moves
    /// orthographic size to the initial value over 1/speedMultiply seconds; rotation is not blended
    /// but set to identity once the loop ends or is skipped.
    /// </summary>
    public IEnumerator FadeToGameplayCam(float speedMultiply = 1)
    {
        float progress = 0;

        Transform cam = CameraController.instance.cam.transform;

        Vector3 startPos = cam.transform.localPosition;
        Quaternion startRot = cam.transform.localRotation;

        float aimOrtho = CameraController.instance.GetInitOrthoSize();
        float currOrtho = Camera.main.orthographicSize;

        while (progress < 1f && !skipp)
        {
            cam.localPosition = Vector3.Lerp(startPos, Vector3.zero, progress);

            Camera.main.orthographicSize = Mathf.Lerp(currOrtho, aimOrtho, progress);

            progress += Time.deltaTime * speedMultiply;

            yield return null;
        }

        cam.localPosition = Vector3.zero;
        cam.localRotation = Quaternion.identity;
    }

    #endregion

    #region GUI

    public void ShowImage(Sprite sprite)
    {
        CutsceneText.instance.ShowImage(sprite);
    }

    public void HideImage()
    {
        CutsceneText.instance.HideImage();
    }

    /// <summary>
    /// Shows one line until Fire1 or any key goes down, or skip is set, then clears it.
    /// </summary>
    public IEnumerator ShowText(string _text)
    {
        CutsceneText.instance.SetText(_text);
        bool clicked = false;

        yield return new WaitForEndOfFrame();

        while (!clicked && !skipp)
        {
            clicked = Input.GetButtonDown("Fire1") || Input.anyKeyDown;
            yield return null;
        }

        CutsceneText.instance.SetText("");
    }

    /// <summary>
    /// Does the same as the single-line overload for each entry in order; an empty array only
    /// clears the text.
    /// </summary>
    public IEnumerator ShowText(string[] dialog)
    {
        for (int i = 0; i < dialog.Length; i++)
        {
            CutsceneText.instance.SetText(dialog[i]);

            bool clicked = false;
            yield return new WaitForEndOfFrame();

            while (!clicked && !skipp)
            {
                clicked = Input.GetButtonDown("Fire1") || Input.anyKeyDown;
                yield return null;
            }
        }

        CutsceneText.instance.SetText("");
    }

    /// <summary>
    /// Shows the text for _duration seconds of scaled time, default 5, with no input or skip check.
    /// </summary>
    public IEnumerator ShowTimedText(string _text, float _duration = 5)
    {
        CutsceneText.instance.SetText(_text);

        float timePassed = 0;

        while (timePassed < _duration)
        {
            timePassed += Time.deltaTime;
            yield return null;
        }

        CutsceneText.instance.SetText("");
    }

    /// <summary>
    /// Each line stays _duration seconds, so three lines at the default take about 15 seconds.
    /// </summary>
    public IEnumerator ShowTimedText(string[] dialog, float _duration = 5)
    {
        for (int i = 0; i < dialog.Length; i++)
        {
            CutsceneText.instance.SetText(dialog[i]);

            float timePassed = 0;

            while (timePassed < _duration)
            {
                timePassed += Time.deltaTime;
                yield return null;
            }
        }
        CutsceneText.instance.SetText("");
    }
    #endregion

    #region Troc Cafe Nutella Kokos

    /// <summary>
    /// Restores CameraController's stored values and initial mode, leaving the cutscene mode set by
    /// ApplyCam or MoveCamera.
    /// </summary>
    public void TriggerGameplayCam()
    {
        CameraController.instance.ResetCamValues();
        CameraController.instance.ResetToInitMode();
    }

    public void OpenDoor(Door _door)
    {
        _door.SetDoorState(true); 
    }

    public void EnableEnemy(Driven driven)
    {
        driven.SetIsActive(true);
        driven.SetVisible(true);
    }

    public void PlaySound(string _soundID)
    {
    }

    public void SetPlayerLookDir(Vector3 _lookDir)
    {
    }

    public void SetAllowedPlayerrMoveDir(bool _horizMovmen, bool _verticalMovem)
    {
    }
    #endregion

    #region "Maths"
    /// <summary>
    /// Sine ease-in-out mapping 0..1 onto 0..1 with a slow start and end: t=0 gives (1-1)/-2 = 0,
    /// t=0.5 gives (0-1)/-2 = 0.5, t=1 gives (-1-1)/-2 = 1.
    /// </summary>
    public static float InOutSine(float t)
    {
        return (Mathf.Cos(t * Mathf.PI) - 1) / -2;
    }
    #endregion
}
