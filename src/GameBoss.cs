/*
 * Tracks damage dealt to the boss and shows it. AddHurt adds up damage and advances the grade
 * index currentHurt when the total passes that grade's threshold in GameData.HURTSGRADES, then
 * redraws the hurt marks and swaps the face sprite; both read currentHurt. Init resets position,
 * rotation, damage and visuals. CorChangePose switches the hands to a hurt pose and a coroutine
 * restores them 1.5 seconds later. A random help sound plays on each hit and on contact with the
 * Room layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameBoss : MonoBehaviour {

    private GameObject head;
    private GameObject body;
    private Transform hurt;

    private int currentHurt = 0;
    private int totalHurt = 0;

    public Sprite[] faces;
    public GameObject face;

    private GameObject handleft1;
    private GameObject handleft2;
    private GameObject handright;



    private AudioSource audio;

    

    private void Awake()
    {
        // Each named child must exist, or the .gameObject access throws during Awake.
        head = transform.FindChild("head").gameObject;
        body = transform.FindChild("Body").gameObject;
        hurt = transform.FindChild("Hurt");
        handleft1 = transform.FindChild("Body/handafterR1").gameObject;
        handleft2 = transform.FindChild("Body/handafterR").gameObject;
        handright = transform.FindChild("Body/handafterL").gameObject;
        audio = GetComponent<AudioSource>();
        
    }

    private void Update()
    {
        // Key A redraws the marks for the current grade and pushes the head up; key B raises the
        // grade by one without redrawing marks or faces and pushes the body right and down.
        if (Input.GetKeyDown(KeyCode.A))
        {
            UpdateHurts();
            head.GetComponent<Rigidbody2D>().AddForce(new Vector2(0,400));
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            currentHurt +=1;
            body.GetComponent<Rigidbody2D>().AddForce(new Vector2(200,-200));
        }
    }

    public void UpdateHurts() {
        // Does nothing when the grade falls outside the index range of HURTSGRADES.
        if (currentHurt < 0 || currentHurt > GameData.HURTSGRADES.Length-1) {
            return;
        }
        Transform headHurt = head.transform.FindChild("Hurt");
        ActiveHurts(headHurt);
        Transform bodyHurt = body.transform.FindChild("Hurt");
        ActiveHurts(bodyHurt);

    }

    /// <summary>
    /// 更新当前显示的表情
    /// </summary>
    public void UpdateFaces() {
        // Only grades 0 to 3 pick a sprite, so faces needs at least four entries for those grades
        // to show.
        if (currentHurt > 3 || currentHurt < 0)
        {
            return;
        }
        face.GetComponent<SpriteRenderer>().sprite = faces[currentHurt];
    }

    private void ActiveHurts(Transform trans) {
        SetHurtsShow(trans);
    }

    /// <summary>
    /// 控制受伤显示状态
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="isShow"></param>
    private void SetHurtsShow(Transform trans,bool isShow = false) {
        for (int i = 0, Length = trans.childCount; i < Length; i++)
        {
            Transform child = trans.GetChild(i);
            SetHurtShow(child,isShow);
        }
    }
    /// <summary>
    /// 控制单个显示状态
    /// </summary>
    /// <param name="child"></param>
    /// <param name="isShow"></param>
   private void SetHurtShow(Transform child,bool isShow = false)
   {
        if (!isShow)
        {
            string objName = child.gameObject.name;
            // The fifth character of each mark's name is parsed as its level, and int.Parse throws
            // if it is not a digit; with currentHurt 1, marks of level 2 or lower are shown and
            // the rest hidden.
            int childIndex = int.Parse(objName.Substring(4, 1));
            child.gameObject.SetActive(currentHurt + 1 >= childIndex);
        }
        else {
            // With isShow true this always deactivates the child, which is how HideHurts clears
            // every mark.
            child.gameObject.SetActive(!isShow);
        }
    }
    public void AddHurt(int hurt)
    {
        Help();
        totalHurt += hurt;
        // Past the last threshold, damage still adds up but the grade no longer changes.
        if (currentHurt > GameData.HURTSGRADES.Length - 1) {
            return;
        }
        // A single hit advances at most one grade and needs to exceed the threshold: with
        // thresholds 10 and 30, a total going from 5 to 40 moves the grade only from 0 to 1, and a
        // total of exactly 10 doesn't advance it.
        if (totalHurt > GameData.HURTSGRADES[currentHurt])
        {
            currentHurt++;
            UpdateHurts();
            UpdateFaces();
        }
    }

    /// <summary>
    /// 默认隐藏受伤标记
    /// </summary>
    public void HideHurts() {
        Transform headHurt = head.transform.FindChild("Hurt");
        SetHurtsShow(headHurt, true);
        Transform bodyHurt = body.transform.FindChild("Hurt");
        SetHurtsShow(bodyHurt, true);

    }

    public void Init() {
        transform.localPosition = new Vector3(0, 1.5f, 0);
        RotateBack();
        currentHurt = 0;
        totalHurt = 0;
        HideHurts();
        UpdateFaces();
    }

    public void RotateBack() {
        Rigidbody2D thisRgb = transform.GetComponent<Rigidbody2D>();
        // Turns 90 degrees from the current angle rather than to a fixed angle, so each Init
        // rotates relative to the present pose.
        thisRgb.MoveRotation(thisRgb.rotation - 90);
    }

    public void ChangePose(bool isHurting) {
        handleft1.SetActive(!isHurting);
        handleft2.SetActive(isHurting);

        ActiveAnimation(handleft2.transform, isHurting);
        ActiveAnimation(handright.transform, isHurting);

    }

    IEnumerator LastChangePose() {
        yield return new WaitForSeconds(1.5f);
        ChangePose(false);
    }

    public void CorChangePose() {
        // Stopping first restarts the timer on every hit, so the hurt pose lasts until 1.5 seconds
        // after the last hit; stopping by name works because the coroutine is started by name.
        StopCoroutine("LastChangePose");
        ChangePose(true);
        StartCoroutine("LastChangePose");
    }

    private void ActiveAnimation(Transform trans,bool isShaking) {
        Transform tranHand = trans.FindChild("hand");
        if (tranHand == null)
        {
            return;
        }
       // A hand with no child named hand is left unchanged by the early return above.
       tranHand.GetComponent<Animator>().enabled = isShaking;
    }

    public Transform GetHead() {
       return head.transform;
    }
    public Transform GetBody() {
        return body.transform;
    }

    public void Help() {
        // The integer Random.Range excludes its maximum, so the clip name is Help1, Help2 or
        // Help3.
        int currentIndex = Random.Range(1, 4);
        GameUtils.PlayResSound(audio, "Help" + currentIndex);
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.layer == LayerMask.NameToLayer("Room"))
        {
            Help();
        }
    }
}
