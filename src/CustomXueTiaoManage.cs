/*
 * Drives a two-layer fill bar. redXT jumps to the new fill at once, while yellowXT catches up
 * through a CustomOneToZeroTween when the value drops; there are optional digit readouts and a
 * blinking overlay sprite. Awake finds the children Yellowground and Foreground, and the optional
 * ShanDongSprite, BGSprite and NumContainer grids, and has the tween fill yellowXT. PlayTween
 * takes a 0-to-1 fill and, optionally, nHP and nMaxHP for the readouts. SetBGSpriteLong works from
 * nMP, nMaxMP and nLockMP and can show a locked part through bgXT. Update toggles the overlay
 * every shandongTime seconds while it is active.
 */
using System.Collections;
using UnityEngine;

public class CustomXueTiaoManage : MonoBehaviour
{
    /// <summary>
    /// Added and disabled in Awake, so it only runs when PlayTween starts it.
    /// </summary>
    CustomOneToZeroTween numTween;

    public UISprite yellowXT;
    UISprite redXT;
    UISprite bgXT;
    UISprite shanDongSp;
    UISprite headShanDongSps;

    float currShanDongTime;
    public float shandongTime = 0.2f;

    /// <summary>
    /// Keyed by the int parsed from each child name; ShowLeftNumber and ShowRightNumber look
    /// sprites up by ints from 0 upward.
    /// </summary>
    Hashtable leftNumList;
    Hashtable rightNumList;

    /// <summary>
    /// Indexed by a digit value from 0 to 9.
    /// </summary>
    string[] numSpNames = { "zd_65", "zd_56", "zd_57", "zd_58", "zd_59", "zd_60", "zd_61", "zd_62", "zd_63", "zd_64" };

    /// <summary>
    /// Filled by SetLeftNumVisible with the shown left keys, highest first, so ShowLeftNumber can
    /// fill them from the last digit backward.
    /// </summary>
    ArrayList tempNumList = new ArrayList();

    /// <summary>
    /// The last nLockMP applied. SetBGSpriteLong redraws the locked part only when this changes,
    /// and resets it to 0 when nothing is locked.
    /// </summary>
    private float currValue = 0;

    public UISprite headShanDongSp
    {
        set
        {
            headShanDongSps = value;
        }
        get
        {
            return headShanDongSps;
        }
    }

    private void Awake()
    {
        numTween = gameObject.AddComponent<CustomOneToZeroTween>();
        numTween.enabled = false;
        yellowXT = transform.Find("Yellowground").GetComponent<UISprite>();
        redXT = transform.Find("Foreground").GetComponent<UISprite>();
        if (transform.Find("ShanDongSprite") != null)
        {
            shanDongSp = transform.Find("ShanDongSprite").GetComponent<UISprite>();
            shanDongSp.gameObject.SetActive(false);
        }
        Transform temp_BGSp = transform.Find("BGSprite");
        if (temp_BGSp != null)
        {
            bgXT = temp_BGSp.GetComponent<UISprite>();
        }
        numTween.uiSpObj = yellowXT;

        if (transform.Find("NumContainer") != null)
        {
            leftNumList = GetNumList(transform.Find("NumContainer/LeftNumGrid"));
            rightNumList = GetNumList(transform.Find("NumContainer/RightNumGrid"));
        }
    }

    /// <summary>
    /// 获取血条数字
    /// </summary>
    /// <param name="mTrans"></param>
    /// <returns></returns>
    private Hashtable GetNumList(Transform mTrans)
    {
        Hashtable GridList = new Hashtable();
        for (int i = 0; i < mTrans.childCount; i++)
        {
            UISprite NumSp = mTrans.GetChild(i).GetComponent<UISprite>();
            // The characters from the fourth on must form an integer, and a name ending that way
            // in 12 gives key 12. int.Parse throws otherwise, and Add throws on a repeated key.
            int index = int.Parse(NumSp.name.Substring(3, NumSp.name.Length - 3));
            GridList.Add(index, NumSp);
            // Digits stay hidden until a value is shown.
            NumSp.gameObject.SetActive(false);
        }

        return GridList;
    }

    void Update()
    {
        if (shanDongSp != null && shanDongSp.gameObject.activeSelf)
        {
            currShanDongTime -= Time.deltaTime;
            // When the countdown reaches zero it restarts at shandongTime and the overlay flips.
            // With 0.2, the sprite is on for 0.2 s, then off for 0.2 s.
            if (currShanDongTime <= 0)
            {
                currShanDongTime = shandongTime;
                shanDongSp.enabled = !shanDongSp.enabled;
                if (headShanDongSp != null)
                {
                    headShanDongSp.enabled = shanDongSp.enabled;
                }
                // Blinking stops once the controlled actor is dead.
                Actor role = Main.actorMgr.GetCurControlActor();
                if (role != null && role.stateCtrl.IsDead())
                {
                    SetRoleXueTiaoShanDong(false);
                }
            }
        }
    }

    /// <summary>
    /// Needs shanDongSp, which exists only if a ShanDongSprite child was found. Asking for the
    /// current state does nothing; otherwise the countdown restarts and the overlay and head sprite
    /// are shown or hidden together.
    /// </summary>
    public void SetRoleXueTiaoShanDong(bool state)
    {
        if (state == shanDongSp.gameObject.activeSelf)
        {
            return;
        }
        currShanDongTime = shandongTime;
        shanDongSp.enabled = state;
        shanDongSp.gameObject.SetActive(state);
        if (headShanDongSp != null)
        {
            headShanDongSp.enabled = state;
            headShanDongSp.gameObject.SetActive(state);
        }
    }

    public void PlayTween(float num, RoleStatus rs = null)
    {
        // Runs Awake's lookups if this is called before they have happened.
        if (yellowXT == null)
        {
            Awake();
        }
        // A drop tweens yellowXT from its current fill down to num over 0.5 s, for example from
        // 0.8 to 0.5. A rise or an equal value is set at once.
        if (yellowXT.fillAmount > num)
        {
            numTween.from = yellowXT.fillAmount;
            numTween.to = num;
            numTween.duration = 0.5f;
            numTween.Play(true);
            numTween.Reset();
        }
        else
        {
            yellowXT.fillAmount = num;
        }
        // redXT always shows the new value immediately, so yellowXT trails behind it during a
        // drop.
        redXT.fillAmount = num;
        if (leftNumList != null && rs != null)
        {
            ShowLeftNumber(rs.nHP);
            ShowRightNumber(rs.nMaxHP);
        }
    }

    public void SetBGSpriteLong(RoleStatus rs, bool isPeiJue = false)
    {
        float factorPercent = 0;
        int showLeftValue, showRightValue;

        // With no lock, or with nMP above nMaxMP, bgXT is hidden and the bar shows nMP/nMaxMP.
        if (rs.nLockMP <= 0 || rs.nMaxMP < rs.nMP)
        {
            currValue = 0;
            factorPercent = ((float)rs.nMP / (float)rs.nMaxMP);
            bgXT.enabled = false;
            PlayTween(factorPercent);
            showLeftValue = rs.nMP;
            showRightValue = rs.nMaxMP;
        }
        else
        {
            if (currValue != rs.nLockMP)
            {

                // bgXT's width is the locked share of yellowXT's x scale: a scale of 200 with
                // nLockMP 30 of nMaxMP 100 gives 60.
                bgXT.transform.localScale = new Vector3()
                {
                    x = yellowXT.transform.localScale.x * rs.nLockMP / rs.nMaxMP,
                    y = yellowXT.transform.localScale.y,
                    z = yellowXT.transform.localScale.z
                };

                // x is the yellow width minus the bg width, so 200 − 60 puts bgXT at x 140.
                bgXT.transform.localPosition = new Vector3()
                {
                    x = yellowXT.transform.localScale.x - bgXT.transform.localScale.x,
                    y = bgXT.transform.localPosition.y,
                    z = bgXT.transform.localPosition.z
                };
                bgXT.enabled = true;
                currValue = rs.nLockMP;
                factorPercent = 1 - ((float)rs.nMP / (float)rs.nMaxMP);
                // On a new lock, both layers jump to nMP/nMaxMP without a tween.
                redXT.fillAmount = ((float)rs.nMP / (float)rs.nMaxMP);
                yellowXT.fillAmount = redXT.fillAmount;
            }
            else
            {
                factorPercent = ((float)rs.nMP / (float)rs.nMaxMP);
                
                PlayTween(factorPercent);
                yellowXT.fillAmount = factorPercent;
            }
            showLeftValue = rs.nMP;
            // With a lock, the right readout shows the unlocked maximum: nMaxMP 100 with nLockMP
            // 30 shows 70.
            showRightValue = rs.nMaxMP - rs.nLockMP;
        }

        if (leftNumList != null)
        {
            
            ShowLeftNumber(showLeftValue);
            ShowRightNumber(showRightValue);
        }

    }

    /// <summary>
    /// Right-aligned, filling from the least significant digit. With left keys 0 to 4 and the value
    /// 42, keys 4 and 3 are shown, key 4 gets 2 and key 3 gets 4. A negative value's '-' makes
    /// int.Parse throw.
    /// </summary>
    private void ShowLeftNumber(int index)
    {
        string tempNum = index + "";
        SetLeftNumVisible(tempNum.Length);
        int val = tempNum.Length - 1;
        for (int i = 0; i < tempNum.Length; i++)
        {
            UISprite tempSp = (UISprite)leftNumList[(int)tempNumList[i]];
            int numValue = int.Parse((tempNum[val]).ToString());
            tempSp.spriteName = numSpNames[numValue];
            val--;
        }
    }

    private void SetLeftNumVisible(int index)
    {
        tempNumList.Clear();
        // Walks the keys from highest down and shows the last index keys; the keys must be 0 to
        // Count-1.
        for (int i = leftNumList.Count - 1; i >= 0; i--)
        {
            UISprite tempSp = (UISprite)leftNumList[i];
            if (i >= (leftNumList.Count - index))
            {
                tempNumList.Add(i);
                tempSp.gameObject.SetActive(true);
            }
            else
            {
                tempSp.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 显示右边最大数值
    /// </summary>
    /// <param name="index"></param>
    private void ShowRightNumber(int index)
    {
        // Left-aligned: key 0 gets the first digit, so 250 shows keys 0 to 2 as 2, 5 and 0.
        string tempNum = index + "";
        SetRightNumVisible(tempNum.Length);
        for (int i = 0; i < tempNum.Length; i++)
        {
            UISprite tempSp = (UISprite)rightNumList[i];
            int numValue = int.Parse((tempNum[i]).ToString());
            tempSp.spriteName = numSpNames[numValue];
        }
    }

    private void SetRightNumVisible(int index)
    {
        for (int i = 0; i < rightNumList.Count; ++i)
        {
            UISprite tempSp = (UISprite)rightNumList[i];
            if (i < index)
            {
                tempSp.gameObject.SetActive(true);
            }
            else
            {
                tempSp.gameObject.SetActive(false);
            }
        }
    }
}
