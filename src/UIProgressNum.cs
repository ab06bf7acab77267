/*
 * Drives a fill bar with digit sprites: the foreground sprite's fill shows current over maximum, a
 * left grid of digit sprites shows the current value and a right grid shows the maximum. Awake
 * must run first, because it collects both grids and the optional lock sprite. SetValue and
 * SetLockMP each set the fill and then pass the two numbers to ShowRightNumber and ShowLeftNumber.
 * Those turn each decimal digit into a sprite name from numSpNames and switch grid slots on or off
 * to fit the digit count. SetLockMP also scales and places a lock sprite to cover the locked
 * share.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// 进度条上的数字
/// </summary>
public class UIProgressNum : MonoBehaviour {
	private UISprite cForeground;
	private Hashtable leftNumList;
	private Hashtable rightNumList;
	/// <summary>
	/// Indexed by digit value: entry 0 is the sprite for digit 0, entry 9 the sprite for digit 9.
	/// </summary>
	private string[] numSpNames = { "zd_65", "zd_56", "zd_57", "zd_58", "zd_59", "zd_60", "zd_61", "zd_62", "zd_63", "zd_64" };
	
	
	/// <summary>
	/// Keys of the left-grid slots made visible by the last SetLeftNumVisible call, highest key
	/// first; ShowLeftNumber fills them in that order.
	/// </summary>
	private ArrayList tempNumList = new ArrayList();
	
	
	private UISprite lockSp;			// 封印精灵
	/// <summary>
	/// Lock value the lock sprite was last sized for, set to 0 while it is hidden, so any new
	/// nLockMP triggers a resize.
	/// </summary>
	private float currValue;			// 当前处理的封印值
	
	private void Awake() {
		Transform t = base.transform;
		cForeground = t.Find("Foreground").gameObject.GetComponent<UISprite>();
		
		Transform tL = base.transform.Find("NumContainer/LeftNumGrid");
		Transform tR = base.transform.Find("NumContainer/RightNumGrid");
		leftNumList = GetNumList( tL );
		rightNumList = GetNumList( tR );
		
		if (t.Find("LockBGSprite") != null) {
			lockSp = t.Find("LockBGSprite").GetComponent<UISprite>();
		}
    }
    
	
	private Hashtable GetNumList(Transform mTrans) {
		Hashtable list = new Hashtable();
		for (int i = 0; i < mTrans.childCount; i++) {
			UISprite sp = mTrans.GetChild(i).GetComponent<UISprite>();
			
			// The key comes from the child name after its first three characters, so slots need a
			// three-character prefix and a number; the show methods look keys up as 0 to Count-1.
			int keyId = int.Parse(sp.name.Substring(3,sp.name.Length-3) );
			list.Add(keyId, sp);
			
			sp.gameObject.SetActive(false);
		}
		return list;
	}
	
	
	public void SetName(string i_szName) {
        
    }
	
	public void SetValue(int i_nValue, int i_nMaxValue) {
		cForeground.fillAmount = (float)i_nValue/(float)i_nMaxValue;
		
		ShowRightNumber(i_nMaxValue);
		ShowLeftNumber(i_nValue);
	}
	
	public void SetLockMP(RoleStatus rs) {
		if (lockSp == null || rs == null) {
			return;
		}
		
		int showRightNumIndex;
		int showLeftNumIndex;
		float foregroundValue = 0f;
		
		// With no lock, or with MP above its maximum, the lock sprite is hidden and the right grid
		// shows the full maximum.
		if (rs.nLockMP <= 0 || (rs.nMaxMP < rs.nMP)) {
			currValue = 0f;
			
			foregroundValue = (float)rs.nMP/(float)rs.nMaxMP;
			lockSp.enabled = false;
			cForeground.fillAmount = foregroundValue;
			
			showLeftNumIndex = rs.nMP;
			showRightNumIndex = rs.nMaxMP;
		} else {
			// The lock transform is recomputed only when the lock value changed. Example:
			// foreground x scale 200, nLockMP 30 and nMaxMP 100 give a lock x scale of 60 and an x
			// position of 200 - 60 = 140.
			if (currValue != rs.nLockMP) {
				Vector3 pScale = new Vector3();
				pScale.x = cForeground.transform.localScale.x * (rs.nLockMP/(float)rs.nMaxMP);
				pScale.y = cForeground.transform.localScale.y;
				pScale.z = cForeground.transform.localScale.z;
				
				lockSp.transform.localScale = pScale;
				
				Vector3 pos = new Vector3();
				pos.x = cForeground.transform.localScale.x - lockSp.transform.localScale.x;
				pos.y = lockSp.transform.localPosition.y;
				pos.z = lockSp.transform.localPosition.z;
				lockSp.transform.localPosition = pos;
				
				lockSp.enabled = true;
				
				currValue = rs.nLockMP;
				
				foregroundValue = rs.nMP/(float)rs.nMaxMP;
				
				cForeground.fillAmount = rs.nMP/(float)rs.nMaxMP;
			} else {
				foregroundValue = (float)rs.nMP/(float)rs.nMaxMP;
				
			}
			cForeground.fillAmount = foregroundValue;
			
			showLeftNumIndex = rs.nMP;
			// With a lock, the right number is the usable maximum, e.g. 100 - 30 = 70.
			showRightNumIndex = (rs.nMaxMP - rs.nLockMP);
		}
		
		ShowRightNumber(showRightNumIndex);
		ShowLeftNumber(showLeftNumIndex);
	}
	
    /// <summary>
    /// Right-aligned: the highest keys are used, and the last digit goes to the highest key.
    /// Example: 305 with keys 0 to 4 puts '3' on key 2, '0' on key 3 and '5' on key 4, and hides
    /// keys 0 and 1.
    /// </summary>
    private void ShowLeftNumber( int index )
    {
		string indexStr = index.ToString();
		SetLeftNumVisible(indexStr.Length);
		int j = indexStr.Length - 1;
        for (int i = 0; i < indexStr.Length; i++)
        {            
			UISprite sp = (UISprite)leftNumList[(int)tempNumList[i]];
            int curNum = int.Parse( indexStr[j].ToString() );
            sp.spriteName = numSpNames[curNum];
			j --;
        }
    }
	
	private void SetLeftNumVisible(int index) {
		tempNumList.Clear();
		for (int i = leftNumList.Count-1; i >= 0; i--) {
			UISprite sp = (UISprite)leftNumList[i];
			if (i >= (leftNumList.Count-index)) {			// 最高的 N 个位置显示出来
				tempNumList.Add(i);
				sp.gameObject.SetActive(true);
			} else {
				sp.gameObject.SetActive(false);
			}
			
		}
	}
	
	
    private void ShowRightNumber( int index )
    {
        string indexStr = index.ToString();
		SetRightNumVisible(indexStr.Length);
        // Left-aligned: digit i of the string goes to key i, so 120 puts '1', '2' and '0' on keys
        // 0, 1 and 2 and hides every later key.
        for (int i = 0; i < indexStr.Length; i++)
        {            
			UISprite sp = (UISprite)rightNumList[i];
            int curNum = int.Parse(indexStr[i].ToString());
            sp.spriteName = numSpNames[curNum];
        }        
    }
	
	private void SetRightNumVisible(int index) {
		for (int i = 0; i < rightNumList.Count; i++) {
			UISprite sp = (UISprite)rightNumList[i];
			if (i < index) {
				sp.gameObject.SetActive(true);
			} else {
				sp.gameObject.SetActive(false);
			}
		}
	}
}
