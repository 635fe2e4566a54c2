/*
 * Screen-space virtual joystick: a knob is dragged within a circle of fixed radius, and its offset
 * is read back scaled to that radius. UpdatePositioning sizes the pad, its touch area and the
 * radius from the screen size, and sets the resting centre, so it has to run before input is
 * handled; Start calls it only in play mode. Pointer events move the knob through UpdateJoystick.
 * With touchBasedPositioning, the pad jumps to the touch on press and returns home on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
[ExecuteInEditMode]
public class SimpleJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {

    public RectTransform joystick;
	public RectTransform joystickSizeFolder;
    Vector3 joystickCenter;
    Vector2 textureCenter;
    Vector2 defaultPos;

    public Anchor anchor;
    public enum Anchor {
        Left, Right
    }

    public JoystickTouchSize joystickTouchSize;
    public enum JoystickTouchSize {
        Default, Medium, Large
    }

    float radius;

    public float joystickSize = 2.5f;
    public float radiusModifier = 4.5f;

    public bool touchBasedPositioning;

    public bool overrideTouchSize;
    /// <summary>
    /// Touch area size as percentages of screen width and height, used only when overrideTouchSize
    /// is set; cs_X and cs_Y are percentage offsets read by ConfigureTexturePosition.
    /// </summary>
    public float tbp_X = 50;
    public float tbp_Y = 75;
    public float cs_X = 5;
    public float cs_Y = 20;

	void Start () {
		if (Application.isPlaying)
			UpdatePositioning ();
	}

    public Vector2 JoystickPosition {
        get {
            // Knob offset divided by radius, so a knob at rest reads zero and one at the rim has
            // length 1.
            Vector2 position = (Vector2)(joystick.position - joystickCenter);
            return position / radius;
        }
    }

    public float JoystickDistance {
        get {
            float distance = Vector3.Distance(joystick.position, joystickCenter) / radius;
            return distance;
        }
    }
	
    public void OnPointerDown(PointerEventData touchInfo) {
        if (touchBasedPositioning) {
			// Places the pad so its texture centre lies under the touch; textureCenter is half the
			// pad side.
			joystickSizeFolder.position = (Vector3)(touchInfo.position - textureCenter);
            joystickCenter = (Vector3)touchInfo.position;
        }
        UpdateJoystick(touchInfo);
    }

    public void OnDrag(PointerEventData touchInfo) {
        UpdateJoystick(touchInfo);
    }

    public void OnPointerUp (PointerEventData touchInfo) {
        if (touchBasedPositioning) {
			joystickSizeFolder.position = (Vector3)defaultPos;
			joystickCenter = (Vector3)((Vector2)joystickSizeFolder.position + textureCenter);
        }
        joystick.position = joystickCenter;
    }

    void UpdateJoystick(PointerEventData touchInfo) {
		Vector2 joystickPosition = touchInfo.position - (Vector2)joystickCenter;
		// Keeps the knob inside the circle: with radius 121.5, a touch 200 px right of centre
		// leaves the knob 121.5 px right.
		joystickPosition = Vector2.ClampMagnitude (joystickPosition, radius);
		joystick.transform.position = (Vector3)((Vector2)joystickCenter + joystickPosition);
    }

    public void UpdatePositioning () {
        // Example: a 1080 px tall screen with joystickSize 2.5 gives a 270 px side, and
        // radiusModifier 4.5 then gives a 121.5 px radius.
        float textureSize = Screen.height * (joystickSize / 10f);
        radius = textureSize * (radiusModifier / 10f); 

        RectTransform transform = GetComponent<RectTransform>();
        // Scale and rotation are reset so the pixel sizes and positions set below map directly
        // onto the screen.
        if (this.transform.localScale != Vector3.one)
            this.transform.localScale = Vector3.one;
        if (this.transform.rotation != Quaternion.identity)
            this.transform.rotation = Quaternion.identity;
        Vector2 texturePosition = ConfigureTexturePosition(textureSize);

        if (overrideTouchSize) {
            float width = tbp_X / 100;
            float height = tbp_Y / 100;
            transform.sizeDelta = new Vector2(Screen.width * width, Screen.height * height);
            // The touch area is pinned to the bottom-left corner for Left, otherwise to the bottom
            // so its right edge meets the screen's.
            if (anchor == Anchor.Left) {
                transform.position = (Vector3)new Vector2(0,0); 
            }
            else if (overrideTouchSize) {
                transform.position = (Vector3)new Vector2(Screen.width - transform.sizeDelta.x, 0);
            } else {
                transform.position = (Vector3)new Vector2(Screen.width / 2,0);
            }
        } else { 
            float sizeMultiplier;
            if (joystickTouchSize == JoystickTouchSize.Large) {
                sizeMultiplier = 2.0f;
            } else if (joystickTouchSize == JoystickTouchSize.Medium) {
                sizeMultiplier = 1.51f;
            } else {
                sizeMultiplier = 1.01f;
            }
            Vector2 textureSizeVector = new Vector2(textureSize, textureSize);
            transform.sizeDelta = textureSizeVector * sizeMultiplier;
            // Shifts the area down and left by half the extra size, splitting the margin evenly;
            // Large with a 270 px side gives 540 px, shifted 135 px.
            transform.position = texturePosition - (transform.sizeDelta - textureSizeVector) / 2;
        }
        if (touchBasedPositioning) {
            textureCenter = new Vector2(textureSize / 2, textureSize / 2);
            defaultPos = texturePosition;
        }
		joystickSizeFolder.sizeDelta = new Vector2 (textureSize, textureSize);
		joystickSizeFolder.position = texturePosition;
        // Read last, after the folder is sized and placed, as the knob's resting point and the
        // centre for clamping.
        joystickCenter = joystick.position;
    }

    Vector2 ConfigureTexturePosition(float textureSize) {
        Vector2 pos;
        float offsetX = cs_X / 100;
        float offsetY = cs_Y / 100;
        // The offset is a percentage of the space the pad leaves free: width 1920, side 270 and
        // cs_X 5 give 82.5 px.
        float sideOffsetX = Screen.width * offsetX - textureSize * offsetX;
        float sideOffsetY = Screen.height * offsetY - textureSize * offsetY;
        if (anchor == Anchor.Left) {
            pos.x = sideOffsetX;
        } else {
            // For Right the same margin is measured from the right edge: 1920 - 270 - 82.5 =
            // 1567.5.
            pos.x = Screen.width - textureSize - sideOffsetX;
        }

        pos.y = sideOffsetY; 

        return pos;
    }
}
