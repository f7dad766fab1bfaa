/*
 * Runs the book selection screen, with a back button and a two-by-two grid of framed book buttons
 * drawn on every GUI call. Picking one of the first two books plays its audio preview and stores
 * its index in nIndex, which opens a full-screen prompt window from then on. Confirming in the
 * prompt sets the shared game mode for that book and loads the level selection scene. Cancelling
 * stops the previews and clears nIndex, which closes the prompt.
 */
using UnityEngine;

public class SelectBookSceneGui : MonoBehaviour
{
    public Texture Background;
    public Texture BtnBack;
    public Texture BtnNouse;
    public Texture Frame;
    public Texture[] Books;
    public Texture Title;
    public Texture[] PromptWindow;
    public Texture BtnOk;
    public Texture BtnCancel;

    public GUISkin guiskin;

    private Rect rcBackground;
    private Rect rcBtnBack;
    private Rect rcBtnNouse;
    private Rect rcFrame;
    private Rect rcTitle;
    private Rect rcView;
    private Rect rcBook;
    private Rect rcPromptWindow;
    private Rect rcBtnOk;
    private Rect rcBtnCancel;

    private AudioSource AudioNewbie;
    private AudioSource AudioZhanguo;
    private AudioSource AudioBtnOk;
    private AudioSource AudioBtnReturn;
    /// <summary>
    /// -1 means no book is chosen and no prompt is shown, while 0 and 1 select the first two books
    /// and index PromptWindow.
    /// </summary>
    private int nIndex = -1;
    // Use this for initialization
    void Start()
    {
        rcBackground = new Rect(0, 0, Screen.width, Screen.height);
        float btnW = Screen.width * 0.071875f;
        float btnMargin = Screen.width * 0.109375f;

        float btnWidth = Screen.width * 0.4f;
        float btnHeight = Screen.height * 0.2666667f;
        rcBtnBack = new Rect(btnW - btnMargin, -Screen.height * 0.02f, btnWidth, btnHeight);
        rcBtnNouse = new Rect(Screen.width - btnWidth + btnMargin - btnW, -Screen.height * 0.02f, btnWidth, btnHeight);

        rcTitle = new Rect(Screen.width * 0.27f, Screen.height * 0.03f, Screen.width * 0.7f, Screen.height * 0.5f);

        rcFrame = new Rect(0f, 0f, Screen.width * 0.838f, Screen.height * 0.555f);
        rcView = new Rect(0, Screen.height * 0.16875f, Screen.width, Screen.height * 0.67f);

        rcBook = new Rect(0f,0f, Screen.width * 0.75f, Screen.height * 0.38f);

        rcPromptWindow = new Rect(Screen.width * 0.16f, Screen.height * 0.25f, Screen.width * 0.814f, Screen.height * 0.71f);
        rcBtnOk = new Rect(Screen.width * 0.2f, Screen.height * 0.84f, Screen.width * 0.4f, Screen.height * 0.3f);
        rcBtnCancel = new Rect(Screen.width * 0.55f, Screen.height * 0.84f, Screen.width * 0.4f, Screen.height * 0.3f);

        // Start needs a SoundManager object in the scene with children named Newbie, Zhanguo,
        // BtnOk and BtnReturn, each carrying an AudioSource.
        Transform soundmanager = GameObject.Find("SoundManager").transform;
        AudioNewbie = soundmanager.FindChild("Newbie").GetComponent<AudioSource>();
        AudioZhanguo = soundmanager.FindChild("Zhanguo").GetComponent<AudioSource>();
        AudioBtnOk = soundmanager.FindChild("BtnOk").GetComponent<AudioSource>();
        AudioBtnReturn = soundmanager.FindChild("BtnReturn").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        GUI.skin = guiskin;
        GUI.DrawTexture(rcBackground, Background);
        
        GUI.DrawTexture(rcTitle, Title);

        if (GUI.Button(rcBtnBack, BtnBack))
        {
            commonutil.PlaySound(AudioBtnReturn);
            // The return sound plays first, then commonutil.LoadLevelDelay is started as a
            // coroutine with scene_select and a 0.5 argument.
            StartCoroutine(commonutil.LoadLevelDelay("scene_select", 0.5f));
        }
        if (GUI.Button(rcBtnNouse, BtnNouse))
        {
        }
        GenBooks();
    }

    void GenBooks()
    {
        float left1 = Screen.width * 0.123f;
        float bottom = Screen.height * 0.02f;

        // rcFrame and rcBook are shared and moved for each grid cell, so y must be reset here
        // because the previous call left it on the lower row.
        rcFrame.x = rcView.x;
        rcFrame.y = rcView.y;
        GUI.DrawTexture(rcFrame, Frame);

        // Each book sits 0.123 of the width to the left of its frame and 0.02 of the height lower,
        // so left-column books start past the left edge.
        rcBook.x = rcFrame.x - left1;
        rcBook.y = rcFrame.y + bottom;
        if (GUI.Button(rcBook, Books[0]))
        {
            nIndex = 0;
            // Only one preview plays at a time, because choosing a book stops the other book's
            // audio.
            AudioZhanguo.Stop();
            commonutil.PlaySound(AudioNewbie);
        }


        rcFrame.x = rcView.x + Screen.width * 0.5f;
        GUI.DrawTexture(rcFrame, Frame);

        rcBook.x = rcFrame.x - left1;
        rcBook.y = rcFrame.y + bottom;
        if (GUI.Button(rcBook, Books[1]))
        {
            nIndex = 1;
            AudioNewbie.Stop();
            commonutil.PlaySound(AudioZhanguo);
        }

        rcFrame.x = rcView.x;
        // The lower row sits 0.415 of the height below the upper row, so on a 600-high screen the
        // frames land at y 101.25 and 350.25.
        rcFrame.y = rcView.y + Screen.height * 0.415f;
        GUI.DrawTexture(rcFrame, Frame);

        rcBook.x = rcFrame.x - left1;
        rcBook.y = rcFrame.y + bottom;
        // Both lower cells show Books[2] and clear any selection instead of opening a prompt.
        if (GUI.Button(rcBook, Books[2]))
        {
            nIndex = -1;
        }

        rcFrame.x = rcView.x + Screen.width * 0.5f;
        GUI.DrawTexture(rcFrame, Frame);

        rcBook.x = rcFrame.x - left1;
        rcBook.y = rcFrame.y + bottom;
        if (GUI.Button(rcBook, Books[2]))
        {
            nIndex = -1;
        }

        if (nIndex >= 0 )
        {
            GUI.Window(0, new Rect(-5, -5, Screen.width + 10, Screen.height + 10), DoPromptWindow, string.Empty);
            GUI.BringWindowToFront(0);
        }
    }


    void DoPromptWindow(int windowID)
    {
        GUI.DrawTexture(rcPromptWindow, PromptWindow[nIndex]);
        if (GUI.Button(rcBtnOk, BtnOk))
        {
            commonutil.PlaySound(AudioBtnOk);
            AudioNewbie.Stop();
            AudioZhanguo.Stop();
            // Only indexes 0 and 1 set a game mode, and the scene loads either way.
            if (nIndex == 0)
            {
                DataManager.LevelDataManager_.GameMode = GAMEMODE.Level_Newbie;
            }
            else if (nIndex == 1)
            {
                DataManager.LevelDataManager_.GameMode = GAMEMODE.Level_Zhanguo;
            }
            Application.LoadLevel("scene_selectlevel"); 
        }
        if (GUI.Button(rcBtnCancel, BtnCancel))
        {
            commonutil.PlaySound(AudioBtnReturn);
            AudioNewbie.Stop();
            AudioZhanguo.Stop();
            // Clearing nIndex stops GenBooks from opening the window on the next call.
            nIndex = -1;
        }
    }
}
