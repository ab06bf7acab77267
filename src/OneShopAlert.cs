/*
 * A quantity picker for buying an item, keeping a slider, a typed number field and a total-price
 * display in step. Awake caches the child widgets by name, resets to one item through InitAlertUI
 * and hooks the slider's events. SetCurrentData then sets the icon, name, maximum count and unit
 * price, and SetMaxValue or SetDefaultOnePos move the slider to its top or bottom. Most changes
 * end in ChangeNum, which turns the slider position into a count, shows the price and stores the
 * count in the static itemNumber.
 */
using UnityEngine;
using System.Collections;

public class OneShopAlert : MonoBehaviour
{
	
	/// <summary>
	/// Keyed by child name; Hashtable.Add throws if two children share one of these names.
	/// </summary>
	private Hashtable uiTableList = new Hashtable();
	
	private UILabel itemNameLa ;
	
	private UIInput inputObj;
	
	private int maxItemNum  = 1;
	
	private int oneItemPrice  = 1;
	
	/// <summary>
	/// Static, so every instance of this alert shares one count and the last writer wins.
	/// </summary>
	public static int itemNumber = 0;
	
	/// <summary>
	/// Digits typed so far, as text; OnInputNumber keeps it to at most two digits.
	/// </summary>
	private string currNum ;
	
	private UIShowGameGlod goldCon;
	
	private bool isNetShop = false;
	
	void  Awake (){
		transform.parent.localPosition  = Vector3.zero;
		transform.localPosition = Vector3.zero;
		Transform[] array = GetComponentsInChildren<Transform>() ;
		foreach(Transform t in array )
		{
			if(  t.name == "ItemImg" ){
				uiTableList.Add( "ItemImg", t.GetComponent<UISprite>() );	
			}
			else if( t.name == "ItemNum" ){
				uiTableList.Add( "ItemNum", t.GetComponent<UILabel>() );	
			}
			else if( t.name == "CountScroll Bar" ){
				uiTableList.Add( "CountScroll Bar", t.GetComponent<UISlider>() );
			}
			
			else if( t.name == "BGScene"){
				uiTableList.Add( "BGScene", t.GetComponent<BoxCollider>() );
			}
			else if(t.name == "ItemNameLa")
			{
				itemNameLa = t.GetComponent<UILabel>();
			}
			else if( t.name == "Input")
			{
				inputObj = t.GetComponent<UIInput>();
				inputObj.defaultText = string.Empty; 
				inputObj.label.text = "1" ;
				UIEventListener.Get(inputObj.gameObject).onInput += OnInputNumber ;
			}
			else if (t.name == "GlodContainer")
			{
				goldCon = t.GetComponent<UIShowGameGlod>();
			}
		}
		
		
		// Must follow the loop, because InitAlertUI reads the cached slider, label and input.
		InitAlertUI();
		
		UIEventListener.Get( (uiTableList["CountScroll Bar"] as UISlider).thumb.gameObject ).onDrag +=OnDragBar ;
		UIEventListener.Get( (uiTableList["CountScroll Bar"] as UISlider).thumb.gameObject ).onClick +=OnClickBGBar ;
		
		UIEventListener.Get((uiTableList["CountScroll Bar"] as UISlider).gameObject ).onDrag +=OnDragBar ;
		// The slider body acts only on press-down, since OnPressBGBar ignores release.
		UIEventListener.Get( (uiTableList["CountScroll Bar"] as UISlider).gameObject ).onPress +=OnPressBGBar ;
				
	}
	
	void  Update (){
		if(inputObj != null)
		{
			// If the field is left empty and unfocused, it is refilled from the current count.
			if(!inputObj.selected  && inputObj.label.text  ==  string.Empty )
			{
				inputObj.label.text = itemNumber.ToString() ;
				inputObj.text = itemNumber.ToString() ;
				currNum = itemNumber.ToString() ;
			}
		}
	}
	
	private void OnInputNumber(GameObject go ,string text){
		string s ;
		inputObj.defaultText  =  string.Empty ; 
		// Backspace: itemNumber is parsed from currNum before the last digit goes, so trimming
		// "12" to "1" sets itemNumber to 12 and the slider to 1/max; trimming to empty positions
		// the slider from itemNumber.
		if( text == "\b")
		{
			if(currNum != null && currNum != string.Empty)
			{
				itemNumber = int.Parse(currNum);
			}
			if(currNum.Length > 0 )
			{
				currNum = currNum.Substring(0 , currNum.Length -  1);
				SetScrollBarPosition(currNum == string.Empty ? itemNumber.ToString() : currNum);
				ChangeNum((uiTableList["CountScroll Bar"] as UISlider),maxItemNum,uiTableList["ItemNum"] as UILabel );
								
				
				inputObj.text = currNum ;
			}
			return ;
		}
		
		s = string.Empty ;
		// Only the single strings "0" to "9" count as digits; anything else leaves s empty.
		for(int i = 0 ; i < 10 ; i++){
		 	if( text == (i).ToString() ){
				s = text ;
				break;
			}
		}
		// With two digits already held, further digits are dropped; otherwise the digit is
		// appended and clamped, e.g. max 50, "5" then "7" gives "57", which becomes "50".
		if( currNum != null && currNum.Length >= 2 ){
			currNum = currNum.Substring(0, 2) ;
		}
		else if( s != string.Empty ){
			currNum  += s ;

			if(int.Parse(currNum ) > maxItemNum){
				currNum = maxItemNum + string.Empty ;
			}
		}
		if( string.IsNullOrEmpty(currNum) ){
			return ;
		}
		inputObj.text = ( currNum );

		SetScrollBarPosition(inputObj.text);
		
		itemNumber =  int.Parse(currNum ) ;
		inputObj.selected = true ;
		
		ChangeNum((uiTableList["CountScroll Bar"] as UISlider),maxItemNum,uiTableList["ItemNum"] as UILabel );
	}
	
	private void OnPressBGBar(GameObject go , bool state ){
		if( state ){
			OnClickBGBar( go );
		}
	}
	
	private void  SetScrollBarPosition (string currNums){
		(uiTableList["CountScroll Bar"] as UISlider).sliderValue = (float)int.Parse(currNums) / (float) maxItemNum ;
	}
	
	private void  ChangeNum ( UISlider bar ,  int num ,UILabel la  ){
		// Count is the rounded slider share of num, raised to 1 at zero: num 20 and slider 0.37
		// give 7.4, so 7; slider 0 gives 1.
		int currNums = Mathf.RoundToInt(bar.sliderValue * num) == 0 ? 1 : Mathf.RoundToInt(bar.sliderValue * num);
		la.text = "/"+ num; 
		inputObj.defaultText  =  string.Empty ;
		inputObj.label.text = currNums + string.Empty ;
		
		if(isNetShop)
		{
			// The second argument is true only when this object is named "ShopBuyAlert".
			goldCon.SetNetShopGlod( oneItemPrice * currNums , transform.name == "ShopBuyAlert" ? true : false );
		}
		else
		{
			goldCon.SetShopGlod( oneItemPrice * currNums , transform.name == "ShopBuyAlert" ? true : false );
		}
		
		itemNumber =  currNums ;
	}
	
	
	public void  SetMaxValue (int _maxItemNum, int _oneItemPrice) {
		(uiTableList["CountScroll Bar"] as UISlider).sliderValue = 1;
		// Runs before maxItemNum is stored, so it is passed _maxItemNum; slider 1 makes the count
		// equal the maximum.
		ChangeNum((uiTableList["CountScroll Bar"] as UISlider),_maxItemNum,uiTableList["ItemNum"] as UILabel );
		oneItemPrice = _oneItemPrice;
		maxItemNum = _maxItemNum;
		
		inputObj.defaultText  =  string.Empty ;
		inputObj.label.text = string.Empty + _maxItemNum ;
		itemNumber =  _maxItemNum;
		currNum = _maxItemNum + string.Empty ;
	}
	
	/// <summary>
	/// Slider 0 makes ChangeNum show a count of 1; currNum is left unchanged.
	/// </summary>
	public void SetDefaultOnePos(int _maxItemNum , int _oneItemPrice){
		(uiTableList["CountScroll Bar"] as UISlider).sliderValue = 0;
		ChangeNum((uiTableList["CountScroll Bar"] as UISlider),_maxItemNum,uiTableList["ItemNum"] as UILabel );
		oneItemPrice = _oneItemPrice;
		maxItemNum = _maxItemNum;
	}
	
	
	private void  OnDragBar ( GameObject go , Vector2 v2 ){
		ChangeNum((uiTableList["CountScroll Bar"] as UISlider),maxItemNum,uiTableList["ItemNum"] as UILabel );
	}
	
	private void  OnClickBGBar ( GameObject go  ){
		ChangeNum((uiTableList["CountScroll Bar"] as UISlider),maxItemNum,uiTableList["ItemNum"] as UILabel );
	}
	
	
	public void  SetCurrentData ( string iconName ,int _maxItemNum , int _oneItemPrice , string itemName ,  bool isNetShops = false){		
		isNetShop = isNetShops;
		
		// Picks which price display the gold container sets up, matching the branch ChangeNum uses
		// later.
		if(isNetShop)
		{
			goldCon.InitNetShopUI() ;
		}
		else
		{
			goldCon.InitShopUI() ;
		}
		
		(uiTableList["BGScene"] as BoxCollider).size = new Vector3(Screen.width , Screen.height ,0) ;
		(uiTableList["ItemImg"] as UISprite).spriteName = iconName ;
		oneItemPrice = _oneItemPrice ;
		maxItemNum = _maxItemNum ;
		
		itemNameLa.text = GameData.GetItemName(itemName);
		ChangeNum((uiTableList["CountScroll Bar"] as UISlider),_maxItemNum,uiTableList["ItemNum"] as UILabel );
	}
	
	public void InitAlertUI()
	{
		(uiTableList["CountScroll Bar"] as UISlider).sliderValue = 0;
		// 99 serves as the maximum until SetCurrentData supplies the real one.
		ChangeNum( uiTableList["CountScroll Bar"] as UISlider, 99 , uiTableList["ItemNum"] as UILabel );
		itemNameLa.text = string.Empty ; 
		inputObj.defaultText  =  string.Empty ;
		inputObj.label.text = string.Empty ;
		itemNumber =  1;
		currNum = 1 + string.Empty ;
	}	
} 
