/*
 * Shows an achievement grid of nMax slots, four per row, inside a touch-scrolled view, plus a
 * detail strip for the chosen achievement. Start sizes every rectangle from the screen size and
 * finds the AchievementList object that supplies the icon and label textures. Update turns finger
 * drags into scroll offset and, when a touch ends, turns that offset into a row index through
 * GetIndexFromPos. OnGUI then draws only the rows near that index, and clicking an unlocked slot
 * stores its index for the detail strip. The back button plays a sound and loads the select scene
 * after a short delay.
 */
using UnityEngine;

public class AchievementSceneGui : MonoBehaviour
{
	/// <summary>
	/// Total achievement slots; Start divides it by the four columns, so 60 gives nLineMax of 15
	/// rows.
	/// </summary>
	private int nMax = 60;
	public Texture Background;
	public Texture IconLock;
	public Texture IconBackground;
	public Texture BtnBack;
	public Texture BtnNoUse;
	public Texture PanelBottom;
	public Texture PanelTitle;
	public Texture UpArrow;
	public Texture DownArrow;
	public GUISkin guiskin;
	

	private Rect rcBackground;
	private Rect rcIconLock;
	private Rect rcIconBackground;
	private Rect rcBtnBack;
	private Rect rcBtnNouse;
	private Rect rcPanelBottom;
	private Rect rcPanelTitle;
	private Rect rcUp;
	private Rect rcDown;
	
	private Rect rcList;
	private Rect rcItem;
	private Rect rcView;
	private Rect rcIcon;
	
	
	/// <summary>
	/// Row near the top of the scrolled view, set by GetIndexFromPos when a touch ends;
	/// GenScrollview draws only rows around it.
	/// </summary>
	private int nIndex_;
	private Vector2 scrollPosition_;
	private int nLineMax;
	
	private AchievementList achivementlist_;
	/// <summary>
	/// The value -1 means nothing is selected, and OnGUI then leaves the detail icon and label
	/// undrawn.
	/// </summary>
	private int nSelected = -1;

	private Rect rcAchivementLabel;
	private Rect rcAchivementIcon;
	// Use this for initialization
	void Start ()
	{
		nLineMax = (int)(nMax * 0.25f);
		rcBackground = new Rect(0, 0, Screen.width, Screen.height);

		float fStartX = Screen.width * 0.0718750f;
		float fMoveX = Screen.width * 0.1093750f;
		float fWidth = Screen.width * 0.4f;
		float fHeight = Screen.height * 0.2666667f;
		// fStartX - fMoveX is about -0.0375 of the width, so the back button starts just past the
		// left edge. The other button mirrors it on the right.
		rcBtnBack = new Rect(fStartX - fMoveX, - Screen.height * 0.02f, fWidth, fHeight);
		rcBtnNouse = new Rect( Screen.width - fWidth + fMoveX - fStartX, - Screen.height * 0.02f, fWidth, fHeight);

		float fStartY = Screen.height * 0.16875f;
		float fBottomY = Screen.height * 0.8354167f;
		float fPanelTitleWidth = Screen.width * 0.8f;
		float fPanelTitleHeight = Screen.height * 0.533333f;
		rcPanelTitle = new Rect(Screen.width * 0.26f, -0.08f * Screen.height, fPanelTitleWidth, fPanelTitleHeight);
		rcPanelBottom = new Rect( 0, Screen.height * 0.8333f, Screen.width, Screen.height * 0.1666667f);
		
		
		// Each cell is a quarter of the screen width and a quarter of the view height, so about
		// four rows of four show at once; rcList stacks nLineMax such rows to set the scroll
		// range.
		rcItem = new Rect(0, 0, Screen.width * 0.25f, (fBottomY - fStartY) * 0.25f);
		rcView = new Rect(0, fStartY, Screen.width, fBottomY - fStartY - Screen.height * 0.002f);
		rcList = new Rect(0, 0, Screen.width, rcItem.height * nLineMax);

		rcIcon = new Rect(0, 0, Screen.width * 0.2f, Screen.height * 0.13333334f);

		rcUp = new Rect(Screen.width * 0.47f, Screen.height * 0.137f, Screen.width * 0.06f, Screen.height * 0.04f);
		rcDown = new Rect(Screen.width * 0.47f, Screen.height * 0.828f, Screen.width * 0.06f, Screen.height * 0.04f);
		
		nIndex_ = 0;
		
		achivementlist_ = GameObject.Find("AchievementList").GetComponent<AchievementList>();
		
		rcAchivementLabel = new Rect( Screen.width * 0.32f, Screen.height * 0.88f, Screen.width * 0.6f, Screen.height * 0.1f);
		rcAchivementIcon = new Rect( Screen.width * 0.1f, Screen.height * 0.865f, Screen.width * 0.2f, Screen.height * 0.13333334f);
		
		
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
				// A drag adds its vertical delta straight to the offset, but only while the offset
				// is still below the list height.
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
		GUI.DrawTexture(rcPanelBottom, PanelBottom);
		
		GenScrollview();

		if (GUI.Button( rcBtnBack, BtnBack))
		{
			commonutil.PlaySound(GameObject.Find("SoundManager").transform.FindChild("Return").GetComponent<AudioSource>());
			StartCoroutine(commonutil.LoadLevelDelay("scene_select", 0.5f));
		}
		if (GUI.Button (rcBtnNouse, BtnNoUse))
		{
			
		}
		GUI.DrawTexture(rcUp, UpArrow);
		GUI.DrawTexture(rcDown, DownArrow);
		
		if (nSelected != -1)
		{
			// nSelected is only set from a slot that passed IsOldAchievement, so it indexes both
			// texture lists.
			GUI.DrawTexture(rcAchivementIcon, achivementlist_.AchievementList_[nSelected]);
			GUI.DrawTexture(rcAchivementLabel, achivementlist_.AchievementListLabels_[nSelected]);
		}
	}
	
	// Generate ScrollView
	void GenScrollview()
	{
		// The offset returned here replaces scrollPosition_, so the value changed in Update takes
		// effect on the next GUI pass.
		scrollPosition_ = GUI.BeginScrollView( rcView, scrollPosition_, rcList, false, false);
		
		// Rows from two above to five below nIndex_ are drawn, clamped to the list; nIndex_ 12
		// gives rows 10 to 14.
		int nFirst = (nIndex_ - 2 > 0) ? nIndex_ - 2 : 0;
		int nLast = (nIndex_ + 6 < nLineMax) ? nIndex_ + 6 : nLineMax;
		
		Rect rcitem = new Rect( 0, 0, rcItem.width, rcItem.height);
		Rect rcicon = new Rect( 0, 0, rcIcon.width, rcIcon.height);
		
		float fIconMarginX = 0.1f * rcitem.width;
		float fIconMarginY = 0.1f * rcitem.height;
		
		int nIndex = 0;
		for (int i = nFirst; i < nLast; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				// Slots are numbered row by row, so row 2, column 3 is index 11.
				nIndex = i * 4 + j;
				
				rcitem.x = j * rcItem.width;
				rcitem.y = i * rcItem.height;
				
				rcicon.x = rcitem.x + fIconMarginX;
				rcicon.y = rcitem.y + fIconMarginY;
				
				GUI.DrawTexture(rcitem, IconBackground);
				// Unlocked slots show their picture and select it when clicked; locked slots show
				// the lock, and clicking one clears the selection.
				if (DataManager.AchieveData_.IsOldAchievement(nIndex))
				{
					if (GUI.Button( rcicon, achivementlist_.AchievementList_[nIndex]))
					{
						nSelected = nIndex;
					}
				}
				else
				{
					if (GUI.Button(rcicon, IconLock))
					{
						nSelected = -1;
					}
				}
			}
		}
		
		GUI.EndScrollView();
	}
	
	void GetIndexFromPos()
	{
		for (int i = 0; i < nLineMax; i++)
		{
			// Both bounds are strict; with row height 100, offset 250 gives row 1, while an offset
			// below 100 or exactly on a boundary falls through to row 0.
			if (scrollPosition_.y > rcItem.height * (i+1) && scrollPosition_.y < rcItem.height * (i+2))
			{
				nIndex_ = i;

				return;
			}
		}

		nIndex_ = 0;
	}
}
