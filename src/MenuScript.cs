/*
 * Runs the main menu as a horizontal carousel of 21 panels: exit, settings and perks, then 18
 * level panels that each load the Tutorial scene with a number set first. Awake restores the last
 * chosen panel and the unlock limit from PlayerPrefs, and Start loads the textures and saved
 * ranks. Update turns keyboard, controller and drag input into a float selection that the carousel
 * eases toward. OnGUI draws the panels, lock overlays and rank badges at the rectangles Update
 * keeps. Picking an unlocked panel stores it as the current level, sets the red side's difficulty
 * factor from the level number, and loads a scene.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour {
    private Texture2D background;
    private Texture2D loadingBackground;
    private Texture2D lockImage;
    /// <summary>
    /// Full 1280x720 area that both backgrounds are stretched over.
    /// </summary>
    private Rect screenRect;
    /// <summary>
    /// Screen rectangle of each panel, rebuilt whenever menuPosition moves and also used for tap
    /// hit tests.
    /// </summary>
    private Rect[] menuRect;
    private Texture2D[] menuItem;
    /// <summary>
    /// Side length in pixels of each square panel.
    /// </summary>
    private float menuSize;
    /// <summary>
    /// mouseDown is true between press and release; mouseStartPos keeps the press point for the tap
    /// test, and mouseDeltaPos keeps the last position for drag deltas.
    /// </summary>
    bool mouseDown;
    Vector3 mouseStartPos, mouseDeltaPos;

    private int maxMenuItems = 21;
    /// <summary>
    /// Target panel index as a float; drags leave it fractional, and the launch switch and the
    /// highlight truncate it.
    /// </summary>
    private float selectedMenuItem = 3;
    /// <summary>
    /// Index currently centred on screen, eased toward selectedMenuItem each frame.
    /// </summary>
    private float menuPosition = 3;
    /// <summary>
    /// Highest panel index that can be launched; panels above it get a lock overlay.
    /// </summary>
    private int maxUnlocked = 3;

    /// <summary>
    /// Rank per ranked level, where entry i belongs to panel i + 4; badges exist for values 0 to 3.
    /// </summary>
    public static int[] rank;
    private Texture2D[] rankPic;

    bool loading;

    /// <summary>
    /// True for the first 0.1 seconds after Awake; Update ignores all input until EnableMenu clears
    /// it.
    /// </summary>
    bool DisableMenu;

    void Awake() {
        DisableMenu = true;
        Invoke("EnableMenu", 0.1f);

        // Forces 1280x720 fullscreen, matching the fixed pixel layout every rectangle here uses.
        Screen.SetResolution(1280, 720, true);
        screenRect = new Rect(0, 0, 1280, 720);

        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run reads 0 here.
        maxUnlocked = PlayerPrefs.GetInt("Max Unlocked");
        int currentLevel = PlayerPrefs.GetInt("Current Level");
        // A stored 0 counts as unset and keeps the default of panel 3, so panel 0 is never
        // restored.
        if (currentLevel > 0) {
            selectedMenuItem = currentLevel;
        }
        if (selectedMenuItem > maxMenuItems + 1) {
            selectedMenuItem = maxMenuItems + 1;
        }
        menuPosition = selectedMenuItem;
        // A saved panel beyond the unlock limit raises the limit to it and persists it, so the
        // restored panel can be launched.
        if (selectedMenuItem > maxUnlocked)
        {
            maxUnlocked = (int)selectedMenuItem;
            PlayerPrefs.SetInt("Max Unlocked", maxUnlocked);
        }
    }

    void EnableMenu() {
        DisableMenu = false;
    }

    /// <summary>
    /// Number of ranked levels: panels 4 to 20, which is 21 - 4 = 17.
    /// </summary>
    int levelCount = 17;
    void Start () {
        rank = new int[levelCount];
        rankPic = new Texture2D[levelCount];

        menuSize = 360;
        background = Resources.Load<Texture2D>("MenuAssets/MainMenuBackground");
        loadingBackground = Resources.Load<Texture2D>("MenuAssets/loading");
        menuRect = new Rect[maxMenuItems];
        menuItem = new Texture2D[maxMenuItems];

        for (int i = 0; i < maxMenuItems; i++) {
            // Panel i sits 432 px to the right of panel i - 1, and the panel at menuPosition is
            // centred. Example: menuPosition 3 and i = 3 give x = 640 - 180 = 460, spanning 460 to
            // 820; i = 4 gives 892.
            menuRect[i] = new Rect(1280/2 - menuSize/2 + 432.00003f * (i - menuPosition), 252, menuSize, menuSize);
        }

        menuItem[0] = Resources.Load<Texture2D>("MenuAssets/ExitGamePanel");
        menuItem[1] = Resources.Load<Texture2D>("MenuAssets/SettingsPanel");
        menuItem[2] = Resources.Load<Texture2D>("MenuAssets/PerksPanel");

        menuItem[3] = Resources.Load<Texture2D>("MenuAssets/Basics");
        menuItem[4] = Resources.Load<Texture2D>("MenuAssets/GravelCanyon");
        menuItem[5] = Resources.Load<Texture2D>("MenuAssets/SquirrelValley");
        menuItem[6] = Resources.Load<Texture2D>("MenuAssets/RaptorBay");
        menuItem[7] = Resources.Load<Texture2D>("MenuAssets/MountNymm");
        menuItem[8] = Resources.Load<Texture2D>("MenuAssets/TKReservoir");
        menuItem[9] = Resources.Load<Texture2D>("MenuAssets/ChardPassage");
        menuItem[10] = Resources.Load<Texture2D>("MenuAssets/SheenRiver");
        menuItem[11] = Resources.Load<Texture2D>("MenuAssets/SevenSpiritsDivide");
        menuItem[12] = Resources.Load<Texture2D>("MenuAssets/XXSEnclosure");
        menuItem[13] = Resources.Load<Texture2D>("MenuAssets/GriphynCorners");
        menuItem[14] = Resources.Load<Texture2D>("MenuAssets/ShepardWasteland");
        menuItem[15] = Resources.Load<Texture2D>("MenuAssets/DwiggityLakes");
        menuItem[16] = Resources.Load<Texture2D>("MenuAssets/MasonPlateau");
        menuItem[17] = Resources.Load<Texture2D>("MenuAssets/LoneSmokeRidge");
        menuItem[18] = Resources.Load<Texture2D>("MenuAssets/PhantomDesert");
        menuItem[19] = Resources.Load<Texture2D>("MenuAssets/SpiderIslands");
        menuItem[20] = Resources.Load<Texture2D>("MenuAssets/ShewTundra");
        lockImage = Resources.Load<Texture2D>("MenuAssets/Locked");

        // Every badge defaults to rank 0 before the saved ranks are read.
        for (int i = 0; i < levelCount; i++) {
            rank[i] = 0;
            rankPic[i] = Resources.Load<Texture2D>("MenuAssets/rank0");
        }

        // The reset runs after loading, so its zeros replace whatever was loaded.
        LoadRanks();
		if (Stats.shouldResetGame)
			ResetGame ();
    }

	/// <summary>
	/// Returns progress to a fresh state: all ranks are zeroed and saved, only panels up to 3 stay
	/// unlocked, panel 3 is selected, perks are reset through PerkMenu and badges are reloaded.
	/// menuPosition is left alone, so Update slides the carousel to panel 3. Clearing the flag
	/// keeps the next menu load from resetting again.
	/// </summary>
	void ResetGame() {
		for (int i = 0; i < levelCount; i++) {
			rank[i] = 0;
		}

		SaveRanks ();

		maxUnlocked = 3;
		PlayerPrefs.SetInt("Max Unlocked", maxUnlocked);

		selectedMenuItem = 3;
		PlayerPrefs.SetInt("Current Level", 3);

		PerkMenu.ResetGame ();
		UpdateRanks ();
		Stats.shouldResetGame = false;
	}

    /// <summary>
    /// Writes each rank under the keys rank0 to rank16.
    /// </summary>
    void SaveRanks() {
        for (int i = 0; i < levelCount; i++) {
            PlayerPrefs.SetInt("rank" + i, rank[i]);
        }
    }

    /// <summary>
    /// Reads the keys SaveRanks writes; a missing key gives rank 0.
    /// </summary>
    void LoadRanks() {
		for (int i = 0; i < levelCount; i++) {
			rank[i] = PlayerPrefs.GetInt("rank" + i);
			UpdateRanks ();
		}
    }

    /// <summary>
    /// Maps rank values 0 to 3 to their badge textures; any other value leaves the badge that was
    /// already there.
    /// </summary>
    void UpdateRanks() {
        for (int i = 0; i < levelCount; i++) {
            if (rank[i] == 0) {
                rankPic[i] = Resources.Load<Texture2D>("MenuAssets/rank0");
            }
            if (rank[i] == 1) {
                rankPic[i] = Resources.Load<Texture2D>("MenuAssets/rank1");
            }
            if (rank[i] == 2) {
                rankPic[i] = Resources.Load<Texture2D>("MenuAssets/rank2");
            }
            if (rank[i] == 3) {
                rankPic[i] = Resources.Load<Texture2D>("MenuAssets/rank3");
            }
        }
    }

    /// <summary>
    /// Handles mouse or touch through mouse button 0. Dragging scrolls the carousel, and a release
    /// close to the press point counts as a tap on the panel under it.
    /// </summary>
    void AddTouchControls() {
        if (Input.GetMouseButtonDown(0)) {
            mouseDown = true;
            mouseStartPos = Input.mousePosition;
            mouseDeltaPos = mouseStartPos;
        }
        // Each 432 px of horizontal drag moves the selection one panel against the finger, so a
        // drag of 216 px to the left adds 0.5. menuPosition follows directly, so the carousel
        // tracks the finger without easing.
        if (mouseDown && mouseDeltaPos != Input.mousePosition) {
            selectedMenuItem -= (Input.mousePosition.x - mouseDeltaPos.x) / 432.00003f;
            menuPosition = selectedMenuItem;
            mouseDeltaPos = Input.mousePosition;
            // While dragging, the selection is held between 0 and 18.
            if (selectedMenuItem < 0) {
                selectedMenuItem = 0;
                menuPosition = 0;
            }
            if (selectedMenuItem > 18) {
                selectedMenuItem = 18;
                menuPosition = 18;
            }
        }
        if (Input.GetMouseButtonUp(0)) {
            mouseDown = false;

            for (int i = 0; i < maxMenuItems; i++) {
                // Movement under 72 px between press and release counts as a tap; larger moves are
                // drags and launch nothing.
                if (Vector3.Distance(Input.mousePosition, mouseStartPos) < 72) {
                    // Input.mousePosition has its origin at the bottom left while GUI rectangles
                    // start at the top left, so y is flipped before the hit test.
                    Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                    // Only an unlocked panel under the tap starts anything; taps on locked panels
                    // are ignored.
                    if (menuRect[i].Contains(mousePos) && i <= maxUnlocked) {
                        // Panel index minus 4 gives the mission number. Difficulty steps up past
                        // missions 7, 11 and 15, as in the keyboard path.
                        int level = i - 4;
                        Stats.redPlayerLevel = 1;
                        if (level > 7)
                            Stats.redPlayerLevel = 1.05f;
                        if (level > 11)
                            Stats.redPlayerLevel = 1.1f;
                        if (level > 15)
                            Stats.redPlayerLevel = 1.15f;
                        // Stats are recalculated only for level panels, after the difficulty
                        // factor is set.
                        if (i > 2)
                            Stats.RecalcStats();

                        // Panels 3 to 20 load the Tutorial scene with tutNumber = i - 2, so panel
                        // 10 gives 8. Every choice except exit is stored as Current Level, so
                        // Awake reopens the menu on it.
                        switch (i) {
                            case 0:
                                Application.Quit();
                                break;
                            case 1:
                                Application.LoadLevel("Settings");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 2:
                                Application.LoadLevel("PerkMenu");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 3:
                                TutorialScript.tutNumber = 1;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 4:
                                TutorialScript.tutNumber = 2;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 5:
                                TutorialScript.tutNumber = 3;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 6:
                                TutorialScript.tutNumber = 4;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 7:
                                TutorialScript.tutNumber = 5;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 8:
                                TutorialScript.tutNumber = 6;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 9:
                                TutorialScript.tutNumber = 7;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 10:
                                TutorialScript.tutNumber = 8;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 11:
                                TutorialScript.tutNumber = 9;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 12:
                                TutorialScript.tutNumber = 10;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 13:
                                TutorialScript.tutNumber = 11;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 14:
                                TutorialScript.tutNumber = 12;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 15:
                                TutorialScript.tutNumber = 13;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 16:
                                TutorialScript.tutNumber = 14;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 17:
                                TutorialScript.tutNumber = 15;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 18:
                                TutorialScript.tutNumber = 16;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 19:
                                TutorialScript.tutNumber = 17;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                            case 20:
                                TutorialScript.tutNumber = 18;
                                Application.LoadLevel("Tutorial");
                                PlayerPrefs.SetInt("Current Level", i);
                                break;
                        }
                    }
                }
            }
        }
    }
		
	/// <summary>
	/// Each frame it drops input during the startup delay, handles drag and tap, launches on
	/// select, eases the carousel, then steps the selection from the left and right buttons.
	/// </summary>
	void Update () {
        if (DisableMenu)
            return;

		// When this flag is set, a pending select press and right press are cleared once before
		// any check reads them.
		if (Stats.disableMenuselect) {
			GetButton.MenuSelect = false;
			GetButton.DPadRight = false;
			Stats.disableMenuselect = false;
		}
		AddTouchControls();

        if (Input.GetKey(KeyCode.J) && Input.GetKey(KeyCode.I) && Input.GetKey(KeyCode.L) && !Input.GetKey(KeyCode.K)) {
            maxUnlocked = 20;
            PerkManager.points = 48;
        }

        // Select launches only when the float selection is at or below the unlock limit; the
        // current level is stored first, even for exit.
        if ((GetButton.MenuSelect) && (selectedMenuItem <= maxUnlocked)) {
            PlayerPrefs.SetInt("Current Level", (int)selectedMenuItem);
            if (selectedMenuItem > 2) {
                // Uses the same difficulty steps as the tap path: panel 12 (level 8) gives 1.05,
                // panel 16 (level 12) gives 1.1 and panel 20 (level 16) gives 1.15.
                int level = (int)selectedMenuItem - 4;
                Stats.redPlayerLevel = 1;
                if (level > 7)
                    Stats.redPlayerLevel = 1.05f;
                if (level > 11)
                    Stats.redPlayerLevel = 1.1f;
                if (level > 15)
                    Stats.redPlayerLevel = 1.15f;
                Stats.RecalcStats();
            }
            // The cast truncates a fractional selection, so 5.8 launches panel 5.
            switch ((int)selectedMenuItem) {
                case 0:
                    Application.Quit();
                    break;
                case 1:
                    Application.LoadLevel("Settings");
				GetButton.MenuSelect = false;
                    break;
                case 2:
                    Application.LoadLevel("PerkMenu");
                    break;
                case 3:
                    TutorialScript.tutNumber = 1;
                    Application.LoadLevel("Tutorial");
                    break;
                case 4:
                    TutorialScript.tutNumber = 2;
                    Application.LoadLevel("Tutorial");
                    break;
                case 5:
                    TutorialScript.tutNumber = 3;
                    Application.LoadLevel("Tutorial");
                    break;
                case 6:
                    TutorialScript.tutNumber = 4;
                    Application.LoadLevel("Tutorial");
                    break;
                case 7:
                    TutorialScript.tutNumber = 5;
                    Application.LoadLevel("Tutorial");
                    break;
                case 8:
                    TutorialScript.tutNumber = 6;
                    Application.LoadLevel("Tutorial");
                    break;
                case 9:
                    TutorialScript.tutNumber = 7;
                    Application.LoadLevel("Tutorial");
                    break;
                case 10:
                    TutorialScript.tutNumber = 8;
                    Application.LoadLevel("Tutorial");
                    break;
                case 11:
                    TutorialScript.tutNumber = 9;
                    Application.LoadLevel("Tutorial");
                    break;
                case 12:
                    TutorialScript.tutNumber = 10;
                    Application.LoadLevel("Tutorial");
                    break;
                case 13:
                    TutorialScript.tutNumber = 11;
                    Application.LoadLevel("Tutorial");
                    break;
                case 14:
                    TutorialScript.tutNumber = 12;
                    Application.LoadLevel("Tutorial");
                    break;
                case 15:
                    TutorialScript.tutNumber = 13;
                    Application.LoadLevel("Tutorial");
                    break;
                case 16:
                    TutorialScript.tutNumber = 14;
                    Application.LoadLevel("Tutorial");
                    break;
                case 17:
                    TutorialScript.tutNumber = 15;
                    Application.LoadLevel("Tutorial");
                    break;
                case 18:
                    TutorialScript.tutNumber = 16;
                    Application.LoadLevel("Tutorial");
                    break;
                case 19:
                    TutorialScript.tutNumber = 17;
                    Application.LoadLevel("Tutorial");
                    break;
                case 20:
                    TutorialScript.tutNumber = 18;
                    Application.LoadLevel("Tutorial");
                    break;
            }
        }
        // Within 0.01 of the target, the carousel snaps exactly onto it and the rectangles are
        // rebuilt; after that the equality skips the easing block below.
        if (Mathf.Abs(menuPosition - selectedMenuItem) < 0.01f) {
            menuPosition = selectedMenuItem;
            for (int i = 0; i < maxMenuItems; i++) {
                menuRect[i] = new Rect(1280 / 2 - menuSize / 2 + 432.00003f * (i - menuPosition), 252, menuSize, menuSize);
            }
        }
        if (menuPosition != selectedMenuItem) {
            // Each frame closes a fraction 1.9 * deltaTime of the remaining gap, about 3 percent
            // at 60 fps, so a one-panel move reaches the 0.01 snap after roughly 2.4 seconds.
            menuPosition = Mathf.Lerp(menuPosition, selectedMenuItem, 1.9f * Time.deltaTime);
            for (int i = 0; i < maxMenuItems; i++) {
                menuRect[i] = new Rect(1280 / 2 - menuSize / 2 + 432.00003f * (i - menuPosition), 252, menuSize, menuSize);
            }
        }

        // Left and right step one whole panel on each frame their flag is set, keeping any
        // fractional part a drag left; the right step stops at the last panel, 20.
        if (GetButton.MenuLeft || GetButton.DPadLeft) {
            if (selectedMenuItem > 0)
                selectedMenuItem--;
        }
        if (GetButton.MenuRight || GetButton.DPadRight) {
            if (selectedMenuItem < maxMenuItems - 1)
                selectedMenuItem++;
        }
    }

    /// <summary>
    /// Draws in layers: background, panels, lock overlays on panels above the unlock limit, then
    /// rank badges on panels 4 to 20.
    /// </summary>
    void OnGUI() {
        // While loading is set, only the loading texture is drawn.
        if (loading) {
            GUI.DrawTexture(screenRect, loadingBackground);
            return;
        }
        GUI.DrawTexture(screenRect, background);
        // Without touch support, every panel except the selected one is tinted gray; with touch
        // support, all panels are drawn at full colour.
        if (!Stats.supportsTouch) {
            GUI.color = Color.gray;
        }
        for (int i = 0; i < maxMenuItems; i++) {
            // The highlighted panel is the truncated selection, so 4.7 highlights panel 4.
            if (i == (int)selectedMenuItem) {
                GUI.color = Color.white;
                GUI.DrawTexture(menuRect[i], menuItem[i]);
                if (!Stats.supportsTouch) {
                    GUI.color = Color.gray;
                }
            }
            else {
                GUI.DrawTexture(menuRect[i], menuItem[i]);
            }
        }

        // The tint is reset to white so locks and badges are drawn without it.
        GUI.color = Color.white;

        // Starts just past the unlock limit, so with maxUnlocked at 20 or more nothing is locked.
        for (int i = maxUnlocked + 1; i < maxMenuItems; i++) {
            GUI.DrawTexture(menuRect[i], lockImage);
        }

        for (int i = 0; i < levelCount; i++) {
            // Rank entry i is drawn over panel i + 4, so panels 0 to 3 get no badge.
            GUI.DrawTexture(menuRect[i + 4], rankPic[i]);
        }
    }
}
