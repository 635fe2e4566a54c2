/*
 * Runs a perk shop: points held in PerkManager buy eight bonuses through three tiers (5, 10, 15),
 * a Reset button refunds everything, and Done saves to PlayerPrefs and loads the main menu. Awake
 * lays out scaled rectangles, loads textures and rebuilds the static perkUnlocked grid from the
 * current bonuses. Each frame Update runs pad navigation, purchase, the points picture, the
 * bottom-row actions, the click sound and touch input, in that order. Keyboard focus and taps both
 * write the same PerkManager fields and grid, which OnGUI reads to draw lit or gray tier lights.
 */
using UnityEngine;

/// <summary>
/// Every click sound goes through GetComponent&lt;AudioSource&gt;(), so the GameObject needs an
/// AudioSource.
/// </summary>
public class PerkMenu : MonoBehaviour {

    // Sounds ///
    private AudioClip clickSFX;

    // BackGround ///
    private Texture2D background; 
    /// <summary>
    /// Whole-screen rectangle in raw pixels, unlike the other rects, which pass through DefineRect;
    /// it is sized once in Awake.
    /// </summary>
    private Rect screenRect;

    // menu items ///
    private int MenuSelection = 1; 
    /// <summary>
    /// Each perk has a picture and a rect. The order gun, missile, AI damage, turret, health,
    /// shield, AI health, base health is the column order 1 to 8 used by MenuSelection, the x
    /// offsets in Awake and the first index of perkUnlocked.
    /// </summary>
    private Texture2D machineGunPic;
    private Rect machineGunRect;
    private Texture2D missileDamagePic;
    private Rect missileDamageRect;
    private Texture2D aiDamagePic;
    private Rect aiDamageRect;
    private Texture2D turretDamagePic;
    private Rect turretDamageRect;
    private Texture2D healthPic;
    private Rect healthRect;
    private Texture2D shieldPic;
    private Rect shieldRect;
    private Texture2D aiHealthPic;
    private Rect aiHealthRect;
    private Texture2D baseHealthPic;
    private Rect baseHealthRect;

    // bonus lights
    private Rect[,] bonusRect;
    /// <summary>
    /// Indexed [column 0-7, tier 0-2], where tier 0 is the 5 bonus, 1 the 10 bonus and 2 the 15
    /// bonus; bonusRect uses the same indices.
    /// </summary>
    private Texture2D[,] bonusPic;
    /// <summary>
    /// Static, so it lasts across scene loads and the static ResetGame can clear it; OnGUI draws a
    /// tier light white when its entry is true and gray otherwise.
    /// </summary>
    static bool[,] perkUnlocked;

    // Number Pics
    private Texture2D goldPic; 
    /// <summary>
    /// goldPic is replaced every frame by ShowAvailPoints, so the picture loaded in Awake only
    /// shows until the first Update.
    /// </summary>
    private Rect  goldRect;

    // Submenu ///
    private int subMenuSelection = 2;
    /// <summary>
    /// subMenuSelection (1 Reset, 2 Done) and these two flags pick which row has focus.
    /// HandleMenuNav always sets the flags opposite to each other, so only one row acts on
    /// MenuSelect.
    /// </summary>
    private bool subMenuActive    = false;
    private Texture2D resetPic;
    private Rect resetRect;
    private Texture2D undoPic;
    private Rect undoRect;
    private Texture2D donePic;
    private Rect doneRect;
    private bool menuActive       = true;

    // Color ///
    private Color gray = new Color(0.35f,0.35f,0.35f);

    // private variables
	int  prevPoints;


    /// <summary>
    /// Copying points into prevPoints here keeps the screen from clicking on entry;
    /// ClickIfPerksBought compares against this copy every frame.
    /// </summary>
    void Awake(){


        /// setup total perk points
        prevPoints = PerkManager.points;
        clickSFX   = (AudioClip)Resources.Load("Click");

        // These variables are used for defining Rects
        float x = 195f; float xDelta = 190f; 
        // Layout is in 1920x1080 units: column i starts at x + xDelta*i, so icons 170 wide sit 190
        // apart with a 20-unit gap, and column 7 ends at 195 + 1330 + 170 = 1695.
        float y = 680f; 
        float side = 170f;
        
        // Sprite Rects
        screenRect        = new Rect(0   , 0, Screen.width, Screen.height);
        background        = Resources.Load<Texture2D>("MenuAssets/SettingsMenu");
        machineGunPic     = Resources.Load<Texture2D>("MenuAssets/Machine Gun Damage");
        // On a 1280x720 screen this gives x = 1280*195/1920 = 130 and y = 720*680/1080 ≈ 453.3,
        // with a side of about 113.3.
        machineGunRect    = DefineRect(x,y,side,side);
        missileDamagePic  = Resources.Load<Texture2D>("MenuAssets/Missile Damage");
        missileDamageRect = DefineRect(x+xDelta, y,side,side);
        aiDamagePic       = Resources.Load<Texture2D>("MenuAssets/AIDamage");
        aiDamageRect      = DefineRect(x+xDelta*2,y,side,side);
        turretDamagePic   = Resources.Load<Texture2D>("MenuAssets/Turret Damage");
        turretDamageRect  = DefineRect(x+xDelta*3 , y,side,side);
        healthPic         = Resources.Load<Texture2D>("MenuAssets/Health");
        healthRect        = DefineRect(x+xDelta*4,y,side,side);
        shieldPic         = Resources.Load<Texture2D>("MenuAssets/Player Shields");
        shieldRect        = DefineRect(x+xDelta*5,y,side,side);
        aiHealthPic       = Resources.Load<Texture2D>("MenuAssets/AIHealth");
        aiHealthRect      = DefineRect(x+xDelta*6, y,side,side);
        baseHealthPic     = Resources.Load<Texture2D>("MenuAssets/Outpost Health");
        baseHealthRect    = DefineRect(x+xDelta*7,y,side,side);
        goldPic		      = Resources.Load<Texture2D>("MenuAssets/0");
		goldRect   		  = DefineRect(1600,900,100,100);
		resetPic          = Resources.Load<Texture2D>("MenuAssets/reset");
		undoPic           = Resources.Load<Texture2D>("MenuAssets/undo");
		donePic           = Resources.Load<Texture2D>("MenuAssets/done");
		// Reset and Done lie on y 900, below the perk icons (680 to 850), and apart from each
		// other, so no tap can fall in two rectangles.
		resetRect         = DefineRect(600,900,174.40001f,80);
		undoRect          = DefineRect(800,900,172,80);
		doneRect          = DefineRect(1000,900,168,80);

        // bonus lights 
        bonusRect = new Rect[8,3];
        // Row j sits at y - 190*(j+1): j 0 at 490, j 1 at 300, j 2 at 110, so the tier lights
        // stack upward above each perk icon with higher tiers higher.
        for(int j = 0; j < 3; j++){
        for(int i = 0; i < 8; i++){
        bonusRect[i,j] = DefineRect(x+xDelta*i,y-xDelta*j-190f,side,side);}}
        bonusPic = new Texture2D[8,3];
        // Every column shares the same three tier pictures; only the tier index picks the image.
        for(int i = 0; i < 8; i++){
		bonusPic[i,0]  = Resources.Load<Texture2D>("MenuAssets/New5");
		bonusPic[i,1]  = Resources.Load<Texture2D>("MenuAssets/New10");
		bonusPic[i,2]  = Resources.Load<Texture2D>("MenuAssets/New15");}
        // perkUnlocked is static; it is allocated here, and by ResetGame when no PerkMenu has run
        // Awake yet.
        perkUnlocked = new bool[8,3];
		for(int j = 0; j < 3; j++){
        for(int i = 0; i < 8; i++){
			perkUnlocked[i,j] = false;}}
        // unlock or not
        if(PerkManager.gunBonus > 14){       perkUnlocked[0,2]=true;}
		if(PerkManager.gunBonus > 9){        perkUnlocked[0,1]=true;}
        if(PerkManager.gunBonus > 4){ 		 perkUnlocked[0,0]=true;}
        if(PerkManager.missileBonus > 14){   perkUnlocked[1,2]=true;}
		if(PerkManager.missileBonus > 9){    perkUnlocked[1,1]=true;}
        if(PerkManager.missileBonus > 4){    perkUnlocked[1,0]=true;}
        if(PerkManager.aiDamageBonus > 14){  perkUnlocked[2,2]=true;}
		if(PerkManager.aiDamageBonus > 9){   perkUnlocked[2,1]=true;}
        if(PerkManager.aiDamageBonus > 4){   perkUnlocked[2,0]=true;}
        if(PerkManager.turretBonus > 14){    perkUnlocked[3,2]=true;}
		if(PerkManager.turretBonus > 9){     perkUnlocked[3,1]=true;}
        if(PerkManager.turretBonus > 4){     perkUnlocked[3,0]=true;}
        if(PerkManager.playerHealthBonus > 14)perkUnlocked[4,2]=true;
		if(PerkManager.playerHealthBonus > 9)perkUnlocked[4,1]=true;
        if(PerkManager.playerHealthBonus > 4)perkUnlocked[4,0]=true;
        if(PerkManager.playerShieldBonus > 14)perkUnlocked[5,2]=true;
		if(PerkManager.playerShieldBonus > 9)perkUnlocked[5,1]=true;
        if(PerkManager.playerShieldBonus > 4)perkUnlocked[5,0]=true;
        if(PerkManager.aiHealthBonus > 14)   perkUnlocked[6,2]=true;
		if(PerkManager.aiHealthBonus > 9)    perkUnlocked[6,1]=true;
        if(PerkManager.aiHealthBonus > 4)    perkUnlocked[6,0]=true;
        if(PerkManager.baseHealthBonus > 14) perkUnlocked[7,2]=true;
		if(PerkManager.baseHealthBonus > 9)  perkUnlocked[7,1]=true;
        if(PerkManager.baseHealthBonus > 4)  perkUnlocked[7,0]=true;


     }
    
    /// <summary>
    /// PurchasePerks and RunSubMenu read MenuSelect after HandleMenuNav has moved focus.
    /// ClickIfPerksBought runs after both, so a pad purchase or Reset clicks that frame, while a
    /// change made by AddTouchControls, which runs last, is heard on the next frame.
    /// </summary>
    void Update(){

        HandleMenuNav();
        PurchasePerks();
        ShowAvailPoints();
        RunSubMenu();
        ClickIfPerksBought();

        AddTouchControls();
    }

    /// <summary>
    /// Clicks when points changed since the last check in either direction, so purchases and
    /// refunds both sound; a Reset with nothing bought leaves points unchanged and makes no click
    /// here.
    /// </summary>
    void ClickIfPerksBought(){
        if(prevPoints != PerkManager.points){
            GetComponent<AudioSource>().PlayOneShot(clickSFX,Stats.soundEffectsVolume);
            prevPoints = PerkManager.points;}
    }

	/// <summary>
	/// Static, so it wipes all perk progress and writes it to PlayerPrefs without a PerkMenu
	/// instance; it does not touch prevPoints or any focus state.
	/// </summary>
	public static void ResetGame ()
	{
		PerkManager.points=0;
        PerkManager.gunBonus = 0;
		PerkManager.missileBonus = 0;
		PerkManager.aiDamageBonus = 0;
		PerkManager.turretBonus = 0;
        PerkManager.playerHealthBonus = 0;
		PerkManager.playerShieldBonus = 0;
		PerkManager.aiHealthBonus = 0;
		PerkManager.baseHealthBonus = 0;
		// When the grid already exists it is cleared in place, and since the field is static a
		// live PerkMenu sees the cleared lights at once.
		if(perkUnlocked == null){perkUnlocked = new bool[8,3];}
        for(int j = 0; j < 3; j++){
        for(int i = 0; i < 8; i++){perkUnlocked[i,j] = false;}}
		SavePerks();
	}

	/// <summary>
	/// Acts only while the bottom row has focus, and PurchasePerks needs menuActive, so one
	/// MenuSelect press is handled by just one of the two.
	/// </summary>
	void RunSubMenu(){
		if(!subMenuActive){return;}
		if(!GetButton.MenuSelect){return;}
		// The click plays on every press here, even a Reset with nothing to refund.
		GetComponent<AudioSource>().PlayOneShot(clickSFX,Stats.soundEffectsVolume);
		//IF RESET; DO SHIT
		if(subMenuSelection==1){ResetPerks();}

		//IF DONE, LOAD MAIN MENU, SAVE STATS
		if(subMenuSelection==2){

			// Writes the current bonuses and points before the scene changes, so the next scene
			// can read them back from PlayerPrefs under these keys.
			SavePerks();
			Application.LoadLevel("MainMenu");}
	}
	/// <summary>
	/// Points are stored as an int and each bonus as a float, so reading them back needs GetInt and
	/// GetFloat with the same keys.
	/// </summary>
	static void SavePerks ()
	{	
		
		PlayerPrefs.SetInt("points",PerkManager.points);
		PlayerPrefs.SetFloat("gunBonus",PerkManager.gunBonus);
		PlayerPrefs.SetFloat("missileBonus",PerkManager.missileBonus);
		PlayerPrefs.SetFloat("aiDamageBonus",PerkManager.aiDamageBonus);
		PlayerPrefs.SetFloat("turretBonus",PerkManager.turretBonus);
		PlayerPrefs.SetFloat("playerHealthBonus",PerkManager.playerHealthBonus);
		PlayerPrefs.SetFloat("playerShieldBonus",PerkManager.playerShieldBonus);
		PlayerPrefs.SetFloat("aiHealthBonus",PerkManager.aiHealthBonus);
		PlayerPrefs.SetFloat("baseHealthBonus",PerkManager.baseHealthBonus);
	}

	void ResetPerks ()
	{	
		// Refunds have to come before the zeroing below, because RefundPerkPoints picks the amount
		// from the current bonus value.
		RefundPerkPoints(PerkManager.gunBonus);
		RefundPerkPoints(PerkManager.missileBonus);
		RefundPerkPoints(PerkManager.aiDamageBonus);
		RefundPerkPoints(PerkManager.turretBonus);
        RefundPerkPoints(PerkManager.playerHealthBonus);
		RefundPerkPoints(PerkManager.playerShieldBonus);
		RefundPerkPoints(PerkManager.aiHealthBonus);
		RefundPerkPoints(PerkManager.baseHealthBonus);

		PerkManager.gunBonus = 0;
		PerkManager.missileBonus = 0;
		PerkManager.aiDamageBonus = 0;
		PerkManager.turretBonus = 0;
        PerkManager.playerHealthBonus = 0;
		PerkManager.playerShieldBonus = 0;
		PerkManager.aiHealthBonus = 0;
		PerkManager.baseHealthBonus = 0;
        for(int j = 0; j < 3; j++){
        for(int i = 0; i < 8; i++){perkUnlocked[i,j] = false;}}
	}

	/// <summary>
	/// Gives back the total paid to reach a tier: 1 for 5, 1+2 = 3 for 10, 1+2+3 = 6 for 15. Any
	/// other value, 0 included, refunds nothing; bonuses of 15 and 5 with six zeros return 7
	/// points.
	/// </summary>
	void RefundPerkPoints(float n){

		if(n==15){PerkManager.points+=6;}
		if(n==10){PerkManager.points+=3;}
		if(n==5 ){PerkManager.points+=1;}
	}
		
    /// SHOW AVAILABLE SKILL POINTS ///
    void ShowAvailPoints()
    {
        // Default for counts the switch does not list, such as 10 or more; 0 to 9 each load their
        // own picture, and the load runs every frame.
        goldPic  = Resources.Load<Texture2D>("MenuAssets/9orMore");
        switch (PerkManager.points)
        {
            case 0: goldPic = Resources.Load<Texture2D>("MenuAssets/0");
                break;
            case 1: goldPic = Resources.Load<Texture2D>("MenuAssets/1");
                break;
            case 2: goldPic = Resources.Load<Texture2D>("MenuAssets/2");
                break;
            case 3: goldPic = Resources.Load<Texture2D>("MenuAssets/3");
                break;
            case 4: goldPic = Resources.Load<Texture2D>("MenuAssets/4");
                break;
            case 5: goldPic = Resources.Load<Texture2D>("MenuAssets/5");
                break;
            case 6: goldPic = Resources.Load<Texture2D>("MenuAssets/6");
                break;
            case 7: goldPic = Resources.Load<Texture2D>("MenuAssets/7");
                break;
            case 8: goldPic = Resources.Load<Texture2D>("MenuAssets/8");
                break;
            case 9: goldPic = Resources.Load<Texture2D>("MenuAssets/9");
                break;

        }
    }

    /// <summary>
    /// Tap path to the same actions as the pad path. It ignores menuActive and subMenuActive, so a
    /// tap on any icon or button works whichever row has focus.
    /// </summary>
    void AddTouchControls(){
        if (Input.GetMouseButtonDown(0))
        {
            // Input.mousePosition counts y up from the bottom, while GUI rects count down from the
            // top, so y is flipped; on a 1080-high screen a click at y 150 becomes 930, inside the
            // Reset/Done band.
            Vector3 tap = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y); 

            /// GUN DAMAGE ///
            if(machineGunRect.Contains(tap)){
                // Tier checks go in rising order and each returns after a purchase; without the
                // return, buying tier 1 would make the tier-2 check true in the same tap. With 4
                // points, taps take gunBonus 0 to 5 (3 left), then 10 (1 left), then the 3-point
                // tier is refused.
                if(PerkManager.gunBonus==0 && PerkManager.points>=1){
                    PerkManager.gunBonus = 5f;
                    perkUnlocked[0,0]=true;
                    PerkManager.points--;
                    return;}
                if(PerkManager.gunBonus==5 && PerkManager.points>=2){
                    PerkManager.gunBonus = 10f;
                    perkUnlocked[0,1]=true;
                    PerkManager.points-=2;
                    return;}
                if(PerkManager.gunBonus==10 && PerkManager.points>=3){
                    PerkManager.gunBonus = 15f;
                    perkUnlocked[0,2]=true;
                    PerkManager.points-=3;
                    return;}
            }

            /// MISSILE DAMAGE ///
            if(missileDamageRect.Contains(tap)){
                // Same pattern per column; the first index of perkUnlocked is the column number
                // minus one, here 1 for missiles.
                if(PerkManager.missileBonus==0 && PerkManager.points>=1){
                    PerkManager.missileBonus = 5f;
                    perkUnlocked[1,0]=true;
                    PerkManager.points--;
                    return;}
                if(PerkManager.missileBonus==5 && PerkManager.points>=2){
                    PerkManager.missileBonus = 10f;
                    perkUnlocked[1,1]=true;
                    PerkManager.points-=2;
                    return;}
                if(PerkManager.missileBonus==10 && PerkManager.points>=3){
                    PerkManager.missileBonus = 15f;
                    perkUnlocked[1,2]=true;
                    PerkManager.points-=3;
                    return;}
            }
             
            /// AI DAMAGE ///
            if(aiDamageRect.Contains(tap)){
                if(PerkManager.aiDamageBonus==0 && PerkManager.points>=1){
                    PerkManager.aiDamageBonus = 5f;
                    perkUnlocked[2,0]=true;
                    PerkManager.points--;
                    return;}
                if(PerkManager.aiDamageBonus==5 && PerkManager.points>=2){
                    PerkManager.aiDamageBonus = 10f;
                    perkUnlocked[2,1]=true;
                    PerkManager.points-=2;
                    return;}
                if(PerkManager.aiDamageBonus==10 && PerkManager.points>=3){
                    PerkManager.aiDamageBonus = 15f;
                    perkUnlocked[2,2]=true;
                    PerkManager.points-=3;
                    return;}
            }

            /// TURRET DAMAGE ///
            if(turretDamageRect.Contains(tap)){
                if(PerkManager.turretBonus==0 && PerkManager.points>=1){
                    PerkManager.turretBonus = 5f;
                    perkUnlocked[3,0]=true;
                    PerkManager.points--;
                    return;}
                if(PerkManager.turretBonus==5 && PerkManager.points>=2){
                    PerkManager.turretBonus = 10f;
                    perkUnlocked[3,1]=true;
                    PerkManager.points-=2;
                    return;}
                if(PerkManager.turretBonus==10 && PerkManager.points>=3){
                    PerkManager.turretBonus = 15f;
                    perkUnlocked[3,2]=true;
                    PerkManager.points-=3;
                    return;}
            }

            /// PLAYER HEALTH ///
            if(healthRect.Contains(tap)){
                if(PerkManager.playerHealthBonus==0 && PerkManager.points>=1){
                    PerkManager.playerHealthBonus = 5f;
                    perkUnlocked[4,0]=true;
                    PerkManager.points--;
                    return;}
                if(PerkManager.playerHealthBonus==5 && PerkManager.points>=2){
                    PerkManager.playerHealthBonus = 10f;
                    perkUnlocked[4,1]=true;
                    PerkManager.points-=2;
                    return;}
                if(PerkManager.playerHealthBonus==10 && PerkManager.points>=3){
                    PerkManager.playerHealthBonus = 15f;
                    perkUnlocked[4,2]=true;
                    PerkManager.points-=3;
                    return;}
            }

            /// PLAYER SHIELDS ///
            if(shieldRect.Contains(tap)){
                if(PerkManager.playerShieldBonus==0 && PerkManager.points>=1){
                    PerkManager.playerShieldBonus = 5f;
                    perkUnlocked[5,0]=true;
                    PerkManager.points--;
                    return;}
                if(PerkManager.playerShieldBonus==5 && PerkManager.points>=2){
                    PerkManager.playerShieldBonus = 10f;
                    perkUnlocked[5,1]=true;
                    PerkManager.points-=2;
                    return;}
                if(PerkManager.playerShieldBonus==10 && PerkManager.points>=3){
                    PerkManager.playerShieldBonus = 15f;
                    perkUnlocked[5,2]=true;
                    PerkManager.points-=3;
                    return;}
            }

            /// AI HEALTH ///
            if(aiHealthRect.Contains(tap)){
                if(PerkManager.aiHealthBonus==0 && PerkManager.points>=1){
                    PerkManager.aiHealthBonus = 5f;
                    perkUnlocked[6,0]=true;
                    PerkManager.points--;
                    return;}
                if(PerkManager.aiHealthBonus==5 && PerkManager.points>=2){
                    PerkManager.aiHealthBonus = 10f;
                    perkUnlocked[6,1]=true;
                    PerkManager.points-=2;
                    return;}
                if(PerkManager.aiHealthBonus==10 && PerkManager.points>=3){
                    PerkManager.aiHealthBonus = 15f;
                    perkUnlocked[6,2]=true;
                    PerkManager.points-=3;
                    return;}
            }

            /// BASE HEALTH ///
            if(baseHealthRect.Contains(tap)){
                // A column already at 15 meets no condition, so the tap falls through to the Reset
                // and Done checks, which it cannot hit.
                if(PerkManager.baseHealthBonus==0 && PerkManager.points>=1){
                    PerkManager.baseHealthBonus = 5f;
                    perkUnlocked[7,0]=true;
                    PerkManager.points--;
                    return;}
                if(PerkManager.baseHealthBonus==5 && PerkManager.points>=2){
                    PerkManager.baseHealthBonus = 10f;
                    perkUnlocked[7,1]=true;
                    PerkManager.points-=2;
                    return;}
                if(PerkManager.baseHealthBonus==10 && PerkManager.points>=3){
                    PerkManager.baseHealthBonus = 15f;
                    perkUnlocked[7,2]=true;
                    PerkManager.points-=3;
                    return;}
            }

            /// RESET ///
            if(resetRect.Contains(tap)){
                // Same steps as ResetPerks: refunds first, while the bonuses still hold their tier
                // values, then zeros and cleared lights. There is no return, but the Done check
                // below cannot match the same tap.
                RefundPerkPoints(PerkManager.gunBonus);
                RefundPerkPoints(PerkManager.missileBonus);
                RefundPerkPoints(PerkManager.aiDamageBonus);
                RefundPerkPoints(PerkManager.turretBonus);
                RefundPerkPoints(PerkManager.playerHealthBonus);
                RefundPerkPoints(PerkManager.playerShieldBonus);
                RefundPerkPoints(PerkManager.aiHealthBonus);
                RefundPerkPoints(PerkManager.baseHealthBonus);

                PerkManager.gunBonus = 0;
                PerkManager.missileBonus = 0;
                PerkManager.aiDamageBonus = 0;
                PerkManager.turretBonus = 0;
                PerkManager.playerHealthBonus = 0;
                PerkManager.playerShieldBonus = 0;
                PerkManager.aiHealthBonus = 0;
                PerkManager.baseHealthBonus = 0;
                for(int j = 0; j < 3; j++){
                for(int i = 0; i < 8; i++){perkUnlocked[i,j] = false;}}
            }

            /// EXIT BUTTON ///
            if(doneRect.Contains(tap)){
                // Done saves and leaves the scene, the same as pressing MenuSelect on Done in
                // RunSubMenu.
                SavePerks();
                Application.LoadLevel("MainMenu");}
        }    
    }

    /// <summary>
    /// Pad twin of the perk taps, acting on the focused column; MenuSelection-1 turns the 1-based
    /// column into the grid index, so MenuSelection 5 (player health) lights [4,tier].
    /// </summary>
    void PurchasePerks(){
    	if(!menuActive){return;}
    	if(!GetButton.MenuSelect){return;}

    	/// GUN DAMAGE ///
    	if(MenuSelection==1){
			// Costs rise 1, 2, 3 per tier, for 6 in all, and the return after each purchase limits
			// one press to one tier.
			if(PerkManager.gunBonus==0 && PerkManager.points>=1){
				PerkManager.gunBonus = 5f;
				perkUnlocked[MenuSelection-1,0]=true;
				PerkManager.points--;
				return;}
			if(PerkManager.gunBonus==5 && PerkManager.points>=2){
				PerkManager.gunBonus = 10f;
				perkUnlocked[MenuSelection-1,1]=true;
				PerkManager.points-=2;
				return;}
			if(PerkManager.gunBonus==10 && PerkManager.points>=3){
				PerkManager.gunBonus = 15f;
				perkUnlocked[MenuSelection-1,2]=true;
				PerkManager.points-=3;
				return;}
		}

    	/// MISSILE DAMAGE ///
    	if(MenuSelection==2){
			if(PerkManager.missileBonus==0 && PerkManager.points>=1){
				PerkManager.missileBonus = 5f;
				perkUnlocked[MenuSelection-1,0]=true;
				PerkManager.points--;
				return;}
			if(PerkManager.missileBonus==5 && PerkManager.points>=2){
				PerkManager.missileBonus = 10f;
				perkUnlocked[MenuSelection-1,1]=true;
				PerkManager.points-=2;
				return;}
			if(PerkManager.missileBonus==10 && PerkManager.points>=3){
				PerkManager.missileBonus = 15f;
				perkUnlocked[MenuSelection-1,2]=true;
				PerkManager.points-=3;
				return;}
		}

        /// AI DAMAGE ///
        if(MenuSelection==3){
			if(PerkManager.aiDamageBonus==0 && PerkManager.points>=1){
				PerkManager.aiDamageBonus = 5f;
				perkUnlocked[MenuSelection-1,0]=true;
				PerkManager.points--;
				return;}
			if(PerkManager.aiDamageBonus==5 && PerkManager.points>=2){
				PerkManager.aiDamageBonus = 10f;
				perkUnlocked[MenuSelection-1,1]=true;
				PerkManager.points-=2;
				return;}
			if(PerkManager.aiDamageBonus==10 && PerkManager.points>=3){
				PerkManager.aiDamageBonus = 15f;
				perkUnlocked[MenuSelection-1,2]=true;
				PerkManager.points-=3;
				return;}
		}

        /// TURRET DAMAGE ///
        if(MenuSelection==4){
			if(PerkManager.turretBonus==0 && PerkManager.points>=1){
				PerkManager.turretBonus = 5f;
				perkUnlocked[MenuSelection-1,0]=true;
				PerkManager.points--;
				return;}
			if(PerkManager.turretBonus==5 && PerkManager.points>=2){
				PerkManager.turretBonus = 10f;
				perkUnlocked[MenuSelection-1,1]=true;
				PerkManager.points-=2;
				return;}
			if(PerkManager.turretBonus==10 && PerkManager.points>=3){
				PerkManager.turretBonus = 15f;
				perkUnlocked[MenuSelection-1,2]=true;
				PerkManager.points-=3;
				return;}
		}

        /// PLAYER HEALTH ///
        if(MenuSelection==5){
			if(PerkManager.playerHealthBonus==0 && PerkManager.points>=1){				
				PerkManager.playerHealthBonus = 5f;
				perkUnlocked[MenuSelection-1,0]=true;
				PerkManager.points--;
				return;}
			if(PerkManager.playerHealthBonus==5 && PerkManager.points>=2){
				PerkManager.playerHealthBonus = 10f;
				perkUnlocked[MenuSelection-1,1]=true;
				PerkManager.points-=2;
				return;}
			if(PerkManager.playerHealthBonus==10 && PerkManager.points>=3){
				PerkManager.playerHealthBonus = 15f;
				perkUnlocked[MenuSelection-1,2]=true;
				PerkManager.points-=3;
				return;}
		}

        /// PLAYER SHIELD ///
        if(MenuSelection==6){
			if(PerkManager.playerShieldBonus==0 && PerkManager.points>=1){
				PerkManager.playerShieldBonus = 5f;
				perkUnlocked[MenuSelection-1,0]=true;
				PerkManager.points--;
				return;}
			if(PerkManager.playerShieldBonus==5 && PerkManager.points>=2){
				PerkManager.playerShieldBonus = 10f;
				perkUnlocked[MenuSelection-1,1]=true;
				PerkManager.points-=2;
				return;}
			if(PerkManager.playerShieldBonus==10 && PerkManager.points>=3){
				PerkManager.playerShieldBonus = 15f;
				perkUnlocked[MenuSelection-1,2]=true;
				PerkManager.points-=3;
				return;}
		}

        /// AI HEALTH ///
        if(MenuSelection==7){
			if(PerkManager.aiHealthBonus==0 && PerkManager.points>=1){
				PerkManager.aiHealthBonus = 5f;
				perkUnlocked[MenuSelection-1,0]=true;
				PerkManager.points--;
				return;}
			if(PerkManager.aiHealthBonus==5 && PerkManager.points>=2){
				PerkManager.aiHealthBonus = 10f;
				perkUnlocked[MenuSelection-1,1]=true;
				PerkManager.points-=2;
				return;}
			if(PerkManager.aiHealthBonus==10 && PerkManager.points>=3){
				PerkManager.aiHealthBonus = 15f;
				perkUnlocked[MenuSelection-1,2]=true;
				PerkManager.points-=3;
				return;}
		}

        /// BASE HEALTH ///
        if(MenuSelection==8){
			if(PerkManager.baseHealthBonus==0 && PerkManager.points>=1){
				PerkManager.baseHealthBonus = 5f;
				perkUnlocked[MenuSelection-1,0]=true;
				PerkManager.points--;
				return;}
			if(PerkManager.baseHealthBonus==5 && PerkManager.points>=2){
				PerkManager.baseHealthBonus = 10f;
				perkUnlocked[MenuSelection-1,1]=true;
				PerkManager.points-=2;
				return;}
			// A column already at 15 meets none of the conditions, so the press changes nothing
			// and makes no click.
			if(PerkManager.baseHealthBonus==10 && PerkManager.points>=3){
				PerkManager.baseHealthBonus = 15f;
				perkUnlocked[MenuSelection-1,2]=true;
				PerkManager.points-=3;
				return;}
		}
    }

    /// <summary>
    /// Moves focus along the active row, then clamps both selections, then handles Down and Up to
    /// swap rows.
    /// </summary>
    void HandleMenuNav(){
		if(menuActive){
			if(GetButton.MenuRight || GetButton.DPadRight){
		    	MenuSelection++;
		    	// The click plays only while the new value is in range; at column 8 a right press
		    	// makes 9, stays silent, and the clamp below pulls it back to 8.
		    	if(MenuSelection < 9){
					GetComponent<AudioSource>()
					.PlayOneShot(clickSFX, Stats.soundEffectsVolume);}}
			if(GetButton.MenuLeft || GetButton.DPadLeft){
				MenuSelection--;
				if(MenuSelection > 0){
		    		GetComponent<AudioSource>()
		    		.PlayOneShot(clickSFX, Stats.soundEffectsVolume);}}
			// Keeps the bottom-row highlight under the nearest button: columns 1-4 map to Reset
			// (1), column 5 to Done (2), and 6-8 to 3, which the clamp turns into 2.
			subMenuSelection=1;
			if(MenuSelection>4){subMenuSelection=2;}
			if(MenuSelection>5){subMenuSelection=3;}
			}

		if(subMenuActive){
			if(GetButton.MenuRight || GetButton.DPadRight){
		    	subMenuSelection++;
		    	// The bottom row only has values 1 and 2, so a result of 3 stays silent and is
		    	// clamped back.
		    	if(subMenuSelection <3){
					GetComponent<AudioSource>()
					.PlayOneShot(clickSFX, Stats.soundEffectsVolume);}}
			if(GetButton.MenuLeft || GetButton.DPadLeft){
				subMenuSelection--;
				if(subMenuSelection > 0){
		    		GetComponent<AudioSource>()
		    		.PlayOneShot(clickSFX, Stats.soundEffectsVolume);}}
			// Mirrors focus upward: Reset points at column 3 and Done at column 5, so Up lands
			// near the button just used. A right press on Done makes 3, which sets column 6 here
			// before the clamp brings subMenuSelection back to 2.
			if(subMenuSelection==1){MenuSelection = 3;}
			if(subMenuSelection==2){MenuSelection = 5;}
			if(subMenuSelection==3){MenuSelection = 6;}
			}

		/// dont go out of bounds /// 
		MenuSelection = Mathf.Clamp (MenuSelection, 1, 8);
		// Clamping after both blocks lets the steps above go one past either end, while later code
		// only ever sees 1-8 and 1-2.
		subMenuSelection = Mathf.Clamp (subMenuSelection, 1, 2);

        /// CHANGE MENU STATES ///
		if(GetButton.DPadDown || GetButton.MenuDown){
			// Down only leaves the top row and Up only leaves the bottom row, each with one click,
			// and both flags change together so one row keeps focus.
			if(menuActive){
				GetComponent<AudioSource>()
					.PlayOneShot(clickSFX, Stats.soundEffectsVolume);
				menuActive=false;
				subMenuActive = true;}}
		if(GetButton.DPadUp || GetButton.MenuUp){
			if(!menuActive){ 
			menuActive=true;
			subMenuActive = false;
                GetComponent<AudioSource>()
                .PlayOneShot(clickSFX, Stats.soundEffectsVolume);}}
    }

    // scale a 1920x1080 layout rect to the screen
    Rect DefineRect(float x, float y, float width, float height){
    	// Each axis scales on its own, so on a screen that is not 16:9 the square icons stretch;
    	// on 1024x768 a side of 170 becomes about 90.7 wide and 120.9 high.
    	return new Rect(Screen.width*x/1920f, Screen.height*y/1080f, Screen.width*width/1920f, Screen.height*height/1080f);}


	///DRAW GUI///
	void DrawMenuItem(Rect r, Texture2D p, int i){
		// Yellow marks the focused perk only while the top row has focus. GUI.color tints every
		// later draw, so it goes back to white at once.
		if(!menuActive){
            GUI.DrawTexture(r,p);
            return;}
		if(MenuSelection == i){
			GUI.color = Color.yellow;
			GUI.DrawTexture(r,p);
			GUI.color = Color.white;}
		else{
			GUI.DrawTexture(r,p);}
	}

	void DrawSubMenuItem(Rect r, Texture2D p, int i){
		// Same highlighting for the bottom row; index 1 is Reset and 2 is Done, the values
		// RunSubMenu acts on.
		if(!subMenuActive){
            GUI.DrawTexture(r,p);
            return;}
		if(subMenuSelection == i){
			GUI.color = Color.yellow;
			GUI.DrawTexture(r,p);
			GUI.color = Color.white;}
		else{
			GUI.DrawTexture(r,p);}
	}

    ///DRAW GUI///
    void OnGUI()
    {
        // BACKGROUND ///
        GUI.DrawTexture(screenRect, background);

        // PLAYER POINTS AVAILABLE
        GUI.DrawTexture(goldRect, goldPic);

        // SUB MENU PICTURES ///
        DrawSubMenuItem(resetRect, resetPic, 1);
        DrawSubMenuItem(doneRect, donePic, 2);

        // PERK PICTURES ///
        DrawMenuItem(machineGunRect   , machineGunPic   ,1);
        // Indices 1 to 8 have to match the MenuSelection values that PurchasePerks tests for the
        // same perk, or the highlight and the purchase would point at different columns.
        DrawMenuItem(missileDamageRect, missileDamagePic,2);
        DrawMenuItem(aiDamageRect     , aiDamagePic     ,3);
        DrawMenuItem(turretDamageRect , turretDamagePic ,4);
        DrawMenuItem(healthRect       , healthPic       ,5);
        DrawMenuItem(shieldRect       , shieldPic       ,6);
        DrawMenuItem(aiHealthRect     , aiHealthPic     ,7);
        DrawMenuItem(baseHealthRect   , baseHealthPic   ,8);
        
        // Bonus Light
        GUI.color = gray;
        // GUI.color is gray going into each light and set back to gray after it, so only unlocked
        // entries draw at full white; drawing after the background puts the lights on top.
        for(int j = 0; j < 3; j++){
        for(int i = 0; i < 8; i++){
            if(perkUnlocked[i,j]){GUI.color = Color.white;}
            GUI.DrawTexture(bonusRect[i,j], bonusPic[i,j]);
            GUI.color = gray;}}

    }

}
