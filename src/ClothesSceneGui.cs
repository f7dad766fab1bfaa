/*
 * Holds the saved player state and runs the clothes shop screen that reads and changes it.
 * PlayerData keeps counters and two colon-separated strings: owned cloth indices and hole types.
 * ClothesSceneGui lists nMaxNum clothes in a touch-scrolled column; clicking one sets nSelected
 * and rebuilds the player model wearing it. OnGUI then shows a buy, dress or already-worn button
 * for nSelected, and buying or dressing writes to DataManager.PlayerData_ and calls
 * DataManager.SaveData. Gold totals and prices are drawn one digit texture at a time from the Nums
 * array.
 */
using UnityEngine;

public class PlayerData
{
	private int Life_;

	private int ClothIndex_;
	// current gold
	private int Gold_;
	// total gold
	private int GoldTotal_;
	// gold best score
	private int GoldBest_;
	// challenge best time
	private int ChallengeBest_;
	
	// challenge limited time
	private int ChallengeTime_;
	// hole page max
	private int PageCount_;
	
	/// <summary>
	/// Owned cloth indices, each followed by a colon, such as "0:3:5:".
	/// </summary>
	private string ClothList_;
	private string HoleTypes_;
	
	// infinite play count
	private int nInfinite_;
	// challenge play count
	private int nChallange_;
	
	public PlayerData()
	{
		Life_ = 3;
		
		ClothIndex_ = 0;
		
		Gold_ = 0;
		GoldTotal_ = 0;
		GoldBest_ = 0;

		ChallengeTime_ = 60;
		
		PageCount_ = 0;
	
		// Index 0 starts owned, so a new player can always wear cloth 0.
		ClothList_ = "0:";
		
		HoleTypes_ = string.Empty;
		
		nInfinite_ = 0;
		nChallange_ = 0;
	}
	
	public int Life
	{
		get{ return Life_; }
		set{ Life_ = value; }
	}
	
	public int ClothIndex
	{
		get { return ClothIndex_; }
		set { ClothIndex_ = value; }
	}
	
	public int Gold
	{
		get { return Gold_; }
		set { Gold_ = value; }
	}
	
	public int TotalGold
	{
		get { return GoldTotal_; }
		set { GoldTotal_ = value; }
	}
		
	public int BestGold
	{
		get { return GoldBest_; }
		set { GoldBest_ = value; }
	}
	
	public int ChallengeTime
	{
		get{ return ChallengeTime_; }
		set{ ChallengeTime_ = value; }
	}
	
	public int ChallengeBest
	{
		get{ return ChallengeBest_; }
		set{ ChallengeBest_ = value; }
	}
	
	public int PageCount
	{
		get{ return PageCount_; }
		set{ PageCount_ = value; }
	}
	
	public int InfiniteCount
	{
		get { return nInfinite_; }
		set { nInfinite_ = value; }
	}
	
	public int ChallangeCount
	{
		get { return nChallange_; }
		set { nChallange_ = value; }
	}
	
	public string ClothList
	{
		get{ return ClothList_; }
		set{ ClothList_ = value; }
	}
	
	/// <summary>
	/// A null list is first reset to "0:"; the index is appended even if already present, so buying
	/// twice adds it twice.
	/// </summary>
	public void AddCloth( int nIndex)
	{
		if (ClothList_ == null)
		{
			ClothList_ = "0:";
		}
		
		ClothList_ += nIndex + ":";
	}
	
	public bool IsMyCloth(int nIndex)
	{
		if (ClothList_ == null)
		{
			ClothList_ = "0:";
		}
		
		// The colon is part of the search, so with "0:3:" the index 3 matches "3:" and returns
		// true.
		string l = nIndex.ToString() + ":";
		if (ClothList_.Contains(l))
			return true;
		
		return false;
	}
	
	public string HoleTypes
	{
		get{ return HoleTypes_; }
		set{ HoleTypes_ = value; }
	}
	
	public void AddHoleType(string holetype)
	{
		// Starts from an empty string, so the first call leaves "type:" with the colon after each
		// entry.
		HoleTypes_ += holetype + ":";
	}
}

#region ClothesSceneGui

public class ClothesSceneGui : MonoBehaviour
{
	public Texture Background;
	public Texture PanelTitle;
	public Texture AlreadyBuy;
	public Texture Btn_Buy;
	public Texture Btn_Back;
	public Texture Btn_Nouse;
	
	public Texture ClothName_Label;
	public Texture UpLabel;
	public Texture DownLabel;
	
	public Texture Frame;
	public Texture FrameBackground;
	
	public Texture Price_Label;
	public Texture Btn_Dress;
	
	public Texture Total_Label;
	public Texture[] Nums;
	
	public Texture IconLock;
	public Texture[] ClothIcons;
	public int[] ClothPrice;
	public Texture[] ClothNames;
	public Texture FocusIcon;
	
	public GUISkin guiskin;
	
	/// <summary>
	/// Number of clothes rows; ClothIcons, ClothPrice and ClothNames are indexed up to nMaxNum - 1,
	/// so each needs at least this many entries.
	/// </summary>
	private int nMaxNum = 9;
	
	private Rect rcBackground;
	private Rect rcBtnBack;
	private Rect rcBtnNouse;
	private Rect rcPanelTitle;
	private Rect rcFrame;
	private Rect rcFrameBack;
	
	private Rect rcList;
	private Rect rcItem;
	private Rect rcView;
	private Rect rcIcon;
	
	private Rect rcTotalGold_Label;
	private Rect rcClothName_Label;
	private Rect rcPrice_Label;
	
	private Rect rcTotalGold;
	private Rect rcClothName;
	private Rect rcPrice;
	private Rect rcBtnBuy;
	
	private Rect rcUp; 
	private Rect rcDown;
	
	private Rect rcNum;
	
	private int nIndex_;
	private Vector2 scrollPosition_;
	/// <summary>
	/// Starts at the worn cloth from PlayerData and then follows the last clicked icon, locked or
	/// not.
	/// </summary>
	private int nSelected;
	
	// Use this for initialization
	void Start ()
	{
		rcBackground = new Rect(0, 0, Screen.width, Screen.height);

		float fStartX = Screen.width * 0.0718750f;
		float fMoveX = Screen.width * 0.1093750f;
		float fWidth = Screen.width * 0.4f;
		float fHeight = Screen.height * 0.2666667f;
		rcBtnBack = new Rect(fStartX - fMoveX, - Screen.height * 0.02f, fWidth, fHeight);
		rcBtnNouse = new Rect( Screen.width - fWidth + fMoveX - fStartX, - Screen.height * 0.02f, fWidth, fHeight);
		
		float fPanelTitleWidth = Screen.width * 0.8f;
		float fPanelTitleHeight = Screen.height * 0.533333f;
		rcPanelTitle = new Rect(Screen.width * 0.26f, -0.08f * Screen.height, fPanelTitleWidth, fPanelTitleHeight);
		
		
		float fStartY = Screen.height * 0.16875f;
		rcFrame = new Rect(0, fStartY, Screen.width * 1.5984f, Screen.height * 1.07f);
		rcFrameBack = new Rect(Screen.width * 0.715625f, fStartY, Screen.width * 0.28125f, Screen.height * 0.8333333f);
		
		rcItem = new Rect(0, 0, Screen.width * 0.28125f, Screen.height * 0.15f);
		// The scroll view sits over the right-hand frame background and is one item wide, so the
		// clothes form a single column.
		rcView = new Rect(rcFrameBack.x , fStartY, rcItem.width, Screen.height * 0.8333333f);
		rcList = new Rect(0, 0, rcItem.width, rcItem.height * nMaxNum);

		rcIcon = new Rect(0, 0, Screen.width * 0.2f, Screen.height * 0.13f);

		rcUp = new Rect(Screen.width * 0.82f, Screen.height * 0.16f, Screen.width * 0.06f, Screen.height * 0.04f);
		rcDown = new Rect(Screen.width * 0.82f, Screen.height * 0.97f, Screen.width * 0.06f, Screen.height * 0.04f);

		rcTotalGold_Label = new Rect(Screen.width * 0.04f, Screen.height * 0.13f, Screen.width * 0.2f, Screen.height * 0.2f);
		rcClothName_Label = new Rect(Screen.width * 0.1f, Screen.height * 0.75f, Screen.width * 0.2f, Screen.height * 0.2f);
		rcPrice_Label = new Rect(Screen.width * 0.1f, Screen.height * 0.79f, Screen.width * 0.2f, Screen.height * 0.2f);
		rcClothName = new Rect(Screen.width * 0.29f, Screen.height * 0.83f, Screen.width * 0.2f, Screen.height * 0.04f);

		rcPrice = new Rect(Screen.width * 0.12f, Screen.height * 0.88f, Screen.width * 0.4f, Screen.height * 0.03f);
		
		rcNum = new Rect(0,0, Screen.width * 0.05f, Screen.height * 0.04f);
		
		rcBtnBuy = new Rect (Screen.width * 0.14f, Screen.height * 0.75f, Screen.width * 0.4f, Screen.height * 0.4f);

		// The player model is built at start and turned by 180 degrees about the vertical axis;
		// GenPlayer later rebuilds it for each chosen cloth.
		commonutil.GeneratePlayer(2);
		
		nSelected = DataManager.PlayerData_.ClothIndex;
		GameObject.Find("Player").transform.eulerAngles = new Vector3(0, 180, 0);
		
		commonutil.PlaySound(GameObject.Find("SoundManager").transform.FindChild("Background").GetComponent<AudioSource>());
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Moved)
			{
				if (scrollPosition_.y < rcList.height)
				{
					scrollPosition_.y += touch.deltaPosition.y;
				}
					
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				GetIndexFromPos();
			}
		}
	}
	
	void OnGUI()
	{
		GUI.skin = guiskin;
		
		GUI.DrawTexture(rcBackground, Background);
		GUI.DrawTexture(rcPanelTitle, PanelTitle);
		GUI.DrawTexture(rcFrameBack, FrameBackground);
		
		GenScrollview();
		
		GUI.Label( rcTotalGold_Label, Total_Label);
		GUI.Label(rcClothName_Label, ClothName_Label);
		GUI.Label(rcPrice_Label, Price_Label);
		
		// Worn beats owned: the worn cloth shows the inert AlreadyBuy button, an owned one offers
		// Dress, and anything else offers Buy.
		if (DataManager.PlayerData_.ClothIndex == nSelected)
		{
			GUI.Button(rcBtnBuy, AlreadyBuy);
		}
		else if(DataManager.PlayerData_.IsMyCloth(nSelected))		
		{
			if ( GUI.Button( rcBtnBuy, Btn_Dress ))
			{
				DataManager.PlayerData_.ClothIndex = nSelected;
				DataManager.SaveData();
			}
		}
		else 
		{
			if ( GUI.Button( rcBtnBuy, Btn_Buy))
			{
				// Too little gold leaves the data unchanged, but returning here also skips the
				// rest of OnGUI for this event, including the frame, back button and digit
				// drawing.
				if (DataManager.PlayerData_.TotalGold < ClothPrice[nSelected])
				{
					return;
				}
				// Gold is taken from TotalGold before the cloth is recorded, and both changes are
				// saved together.
				DataManager.PlayerData_.TotalGold -= ClothPrice[nSelected];
				DataManager.PlayerData_.AddCloth(nSelected);
				DataManager.SaveData();
			}
		}
		
		// Drawn after the list and buttons so the frame texture overlays them.
		GUI.DrawTexture(rcFrame, Frame);
		GUI.Label(rcUp, UpLabel);
		GUI.Label(rcDown, DownLabel);
		
		if (GUI.Button( rcBtnBack, Btn_Back))
		{
			commonutil.PlaySound(GameObject.Find("SoundManager").transform.FindChild("Return").GetComponent<AudioSource>());
			StartCoroutine(commonutil.LoadLevelDelay("scene_select", 0.5f));
		}
		if (GUI.Button (rcBtnNouse, Btn_Nouse))
		{
			
		}
		
		GenTotalNum();
		
		GenClothInfo();
	}
	
	// Generate ScrollView
	#region GenScrollView
	void GenScrollview()
	{
		scrollPosition_ = GUI.BeginScrollView( rcView, scrollPosition_, rcList, false, false);
		
		int nFirst = (nIndex_ - 2 > 0) ? nIndex_ - 2 : 0;
		// Rows from two above to seven below nIndex_ are drawn, clamped to nMaxNum; nIndex_ 3
		// gives rows 1 to 8.
		int nLast = (nIndex_ + 8 < nMaxNum) ? nIndex_ + 8 : nMaxNum;
		
		Rect rcitem = new Rect( rcItem.x, 0, rcItem.width, rcItem.height);
		Rect rcicon = new Rect( rcItem.x, 0, rcIcon.width, rcIcon.height);
		
		float fIconMarginY = 0.01f * Screen.height;
		float fIconMarginX = 0.04f * Screen.width;
		
		for (int i = nFirst; i < nLast; i++)
		{
			rcitem.y = i * rcItem.height;
			rcicon.y = rcitem.y + fIconMarginY;
			
			rcicon.x = rcitem.x + fIconMarginX;
			// Free clothes show their icon even when not owned; a paid, unowned cloth shows the
			// lock yet can still be selected so its price and Buy button appear.
			if (ClothPrice[i] == 0 || DataManager.PlayerData_.IsMyCloth(i))
			{
				if ( GUI.Button( rcicon, ClothIcons[i]) )
				{
					nSelected = i;
					
					GenPlayer();
				}
			}
			else
			{
				if ( GUI.Button(rcicon, IconLock))
				{
					nSelected = i;
					GenPlayer();
				}
			}
			// The focus overlay is drawn on top of the icon button of the selected row.
			if (i == nSelected)
			{
				GUI.DrawTexture(rcicon, FocusIcon);
			}
		}
		
		GUI.EndScrollView();
	}
	
	void GetIndexFromPos()
	{
		for (int i = 0; i < nMaxNum; i++)
		{
			if (scrollPosition_.y > rcItem.height * (i+1) && scrollPosition_.y < rcItem.height * (i+2))
			{
				nIndex_ = i;
				return;
			}
		}
		
		nIndex_ = 0;
	}
	#endregion
	
	void GenTotalNum()
	{
		string strGold = DataManager.PlayerData_.TotalGold.ToString();
		int nNum = 0;
		
		float fRcX = Screen.width * 0.2421875f;
		float fMargin = Screen.width * 0.04f;
		
		int i = 0;
		rcNum.y = 0.214f * Screen.height;
		for (i = 0; i < strGold.Length; i++)
		{
			// Each character minus '0' indexes the digit textures, so 305 draws Nums[3], Nums[0],
			// Nums[5], each 0.04 of the screen width further right.
			nNum = strGold[i] - '0';
			
			rcNum.x = fRcX + i * fMargin;
			GUI.Label(rcNum, Nums[nNum]);
		}
	}
	
	void GenClothInfo()
	{
		// Uses the same digit method as GenTotalNum with tighter 0.03 width spacing, so Nums must
		// hold all ten digits.
		GUI.DrawTexture(rcClothName, ClothNames[nSelected]);
		
		string strPrice = ClothPrice[nSelected].ToString();
		int nPriceIndex = 0;
		
		float fRcX = Screen.width * 0.11f;
		float fMargin = Screen.width * 0.03f;
		
		int i = 0;
		for (i = 0 ; i < strPrice.Length; i++)
		{
			nPriceIndex = strPrice[i] - '0';
			rcPrice.x = fRcX + i * fMargin;
			GUI.Label(rcPrice, Nums[nPriceIndex]);
		}
	}
	
	void GenPlayer()
	{
		// The existing Player object is deactivated and destroyed immediately before a new one is
		// generated with the selected cloth index.
		GameObject delPlayer = GameObject.Find("Player");
		delPlayer.SetActiveRecursively(false);
		Object.DestroyImmediate(delPlayer);
				
		commonutil.GeneratePlayer(2, nSelected);
	}
}
#endregion
