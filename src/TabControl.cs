/*
 * Moves focus between UIInput fields on Tab. Awake takes the inputObjs array when it is set,
 * otherwise the child inputs sorted top to bottom. It clears their text, records each y position
 * and hooks OnKeyTab on every field. OnKeyTab finds the current field's slot and selects the next
 * one, wrapping to the first.
 */
using UnityEngine;
using System.Collections;

public class TabControl : MonoBehaviour {
	int tabIndex;
	int tabCount;
	
	public UIInput[] inputObjs;

	Hashtable inputList = new Hashtable();
	ArrayList posYList = new ArrayList();

	void Awake() {
		var comps = GetComponentsInChildren<UIInput>();

		if(inputObjs != null && inputObjs.Length > 0) {
			comps = inputObjs;
		}

		for(var i = 0; i < comps.Length; i++) {
			var comp = comps[i];
			inputList.Add(i, comp);

			var uie = UIEventListener.Get(comp.gameObject);
			uie.onKey += OnKeyTab;
			comp.defaultText = string.Empty;
			comp.label.text = string.Empty;
			posYList.Add(comp.transform.localPosition.y);
		}
	
		if(inputObjs == null || inputObjs.Length == 0) {
			inputList = SortArray(inputList);
		}

		tabIndex = inputList.Count;
	}

	/// <summary>
	/// Swap sort by descending y that swaps posYList and uiList together so both stay aligned; for
	/// example, y values 10, 50, 30 give the order 50, 30, 10. OnKeyTab later looks up slots in
	/// this sorted posYList.
	/// </summary>
	Hashtable SortArray( Hashtable uiList) {
		Hashtable list = new Hashtable();
		
		//sort
		for(var i = 0; i < posYList.Count; i++) {
			for(var j = i+1; j < posYList.Count; j++) {
				if((float)posYList[i] < (float)posYList[j]) {
					var tempPos = (float)posYList[i];
					posYList[i] = (float)posYList[j];
					posYList[j] = tempPos;
					
					var ui = (UIInput)uiList[i];
					uiList[i] = (UIInput)uiList[j];
					uiList[j] = ui;
				}
			}
			list.Add(i, uiList[i]);
		}

		return list;
	}
	
	void SetPos() {
		int[] c = new int[]{ 8, 4, 9, 10, 5, 3, 7, 1 };
		var posList = new ArrayList();
		for(var i = 0; i < c.Length; ++i) {
			for(var j = i+1; j < c.Length; ++j) {
				if(c[i] < c[j]) {
					var temp = c[i];
					c[i] = c[j];
					c[j] = temp;
				}
			}
			print(c[i]);
		}
	}

	void OnKeyTab(GameObject go, KeyCode key) {
		if(key == KeyCode.Tab) {
			if(inputObjs != null && inputObjs.Length > 0) {
				for(var i = 0; i < inputObjs.Length; ++i) {
					if(go.GetInstanceID() == inputObjs[i].gameObject.GetInstanceID()) {
						tabCount = i;
						break;
					}
				}
			}
			else {
				// Fields that share a y value resolve to the first match, and if none matches,
				// tabCount keeps its last value.
				for(var i = 0; i < posYList.Count; ++i) {
					if(go.transform.localPosition.y == (float)posYList[i]) {
						tabCount = i;
						break;
					}
				}
			}

			//next one
			tabCount++;

			// With three fields, Tab on slot 2 makes tabCount 3, which wraps to 0.
			if(tabCount >= tabIndex) {
				tabCount = 0;
			}

			var input = (UIInput)inputList[tabCount];
			input.defaultText = string.Empty;
			input.selected = true;
		}
	}
}
