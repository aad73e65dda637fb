/*
 * Runs a wolf-hunting screen. Start attaches a click handler to the current child of each wolf
 * ObjectSequence, and attaches it again whenever a sequence switches child. A click plays the good
 * sound and stops further clicks on that wolf. It also moves the wolf to the "Foreground5" sorting
 * layer, fades it out and then destroys its parent, and plays the horn animation. Update keeps the
 * deadEye crosshair on the pointer and eases the camera toward it. It declares a win once
 * wolfHolder has no children left.
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using UnityEngine.UI;
using EduUtils.Visual;
using EduUtils.Sound;
using DG.Tweening;

public class WolfHonker : MainGameScript {
    public AudioClip goodFX;

    public Transform wolfHolder;
    public ObjectSequence[] wolfes;

    public GameObject[] claxonLines;
    public Transform deadEye;

    /// <summary>
    /// Blocks a new horn animation from starting while one is still running.
    /// </summary>
    bool hornIsPlaying;

    SoundManager sManager;
    SoundClip goodFXClip;

    public float cameraMoveSpeed = 2f;

    private void Start() {

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");


        foreach (ObjectSequence seq in wolfes) {
            seq.CurrentChildChanged+= new ObjectSequence.CurrentChildDelegate(registerEvent);
            registerEvent(seq, (uint)seq.CurrentChildIndex);
        }
    }

    void registerEvent(ObjectSequence sequence, uint index) {
        sequence.CurrentChild.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += new GenericMouseEvent<GameObject>.MouseDelegate(WolfHonker_MouseEvent);
    }

    private void WolfHonker_MouseEvent(GameObject target, MouseEventType type) {
        if(type == MouseEventType.CLICK) {
            sManager.Play(goodFXClip);

            target.GetComponent<MouseEventSystem>().enabled = false;
            SpriteRenderer wolfRenderer = target.GetComponent<SpriteRenderer>();
            wolfRenderer.sortingLayerName = "Foreground5";
            // Fades to transparent over 2 s after a 0.5 s delay, then removes the wolf's parent
            // object.
            wolfRenderer.DOColor(new Color(1, 1, 1, 0), 2f).OnComplete(()=> {
                doneFade(wolfRenderer);
            }).SetDelay(.5f);
            animateHorn();
        }
    }
    private void animateHorn() {
        if (!hornIsPlaying) {
            float delay = .15f;
            hornIsPlaying = true;
            Color transparentWhite = Color.white;
            transparentWhite.a = 0.0f; 
            Tweener lastTween = null;
            for (int i = 0; i < claxonLines.Length; i++) {
                // Lines light up one after another, 0.15 s apart.
                claxonLines[i].GetComponent<SpriteRenderer>().DOColor(Color.white, delay).SetDelay(delay * i);

            }
            for (int i = claxonLines.Length - 1; i >= 0; i--) {
                lastTween = claxonLines[i].GetComponent<SpriteRenderer>().DOColor(transparentWhite, delay).SetDelay(delay * claxonLines.Length + delay * (claxonLines.Length - 1 - i));
            }
            // Clears the guard only when the final fade-out finishes.
            lastTween.OnComplete(() => {
                hornIsPlaying = false;
            });
        }
    }

    private void doneFade(SpriteRenderer wolfRenderer) {
        Destroy(wolfRenderer.transform.parent.gameObject);
    }

    public void Update() {
        if (!gameIsDead) {

            Vector3 deadEyePos = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(EDUCam.Instance.mousePosition);
            // Zeroing z keeps the crosshair on the 2D plane whatever the camera's depth.
            deadEyePos.z = 0;
            deadEye.transform.position = deadEyePos;


            Camera cam = EDUCam.Instance.attachedCamera;
            // Only x follows the pointer, clamped to 0–19.23 so the camera stays within the
            // scene's horizontal range.
            Vector3 newPosition = new Vector3(Mathf.Clamp(deadEyePos.x, 0, 19.23f), cam.transform.position.y, cam.transform.position.z);
            // Moves a fraction of the remaining distance each frame. At 60 fps with speed 2 that
            // is about 3.3 %, giving an easing approach rather than a snap.
            cam.transform.position = Vector3.Lerp(cam.transform.position, newPosition, cameraMoveSpeed * Time.deltaTime);

            if (wolfHolder.childCount == 0) {
                Debug.Log("Found all wolfes");
                die(DEADTYPE.WIN);
            }
        }
    }
}
