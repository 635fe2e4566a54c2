/*
 * On touch devices, turns presses on four on-screen buttons into team commands. Each frame it
 * compares each button's rendered tint with the pressed tint, sends a newly chosen command to
 * CommandTracker once, and greys the button of the active command. The command number (1 defend
 * generator, 2 defend base, 3 attack generator, 4 attack base) persists between frames so a held
 * press is not resent.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobileCommands : MonoBehaviour {
    Button DefendGenButton;
    Button DefendBaseButton;
    Button AttackBaseButton;
    Button AttackGenButton;

    Color pressedColor;

    /// <summary>
    /// Starts at 4, so attack base is the active command before any press.
    /// </summary>
    int command = 4;

    CommandTracker commandTracker;
    void Awake() {
        commandTracker = GameObject.Find("ScriptHolder").GetComponent<CommandTracker>();

        DefendGenButton = GameObject.Find("DefendGenButton").GetComponent<Button>();
        DefendBaseButton = GameObject.Find("DefendBaseButton").GetComponent<Button>();
        AttackBaseButton = GameObject.Find("AttackBaseButton").GetComponent<Button>();
        AttackGenButton = GameObject.Find("AttackGenButton").GetComponent<Button>();
        // This is the tint a colour-tint transition shows while a button is held; a press is
        // detected by exact equality with the renderer colour.
        pressedColor = DefendGenButton.colors.pressedColor * DefendGenButton.colors.colorMultiplier;
    }
	
	void Update () {
        if (!Stats.supportsTouch)
            return;

        if (DefendGenButton.GetComponentInParent<CanvasRenderer>().GetColor() == pressedColor) {
            // Holding the active command's button returns early, which also skips the recolouring
            // below for that frame.
            if (command == 1)
                return;
            commandTracker.DefendGen();
            command = 1;
        }
        if (DefendBaseButton.GetComponentInParent<CanvasRenderer>().GetColor() == pressedColor) {
            if (command == 2)
                return;
            commandTracker.DefendBase();
            command = 2;
        }
        if (AttackGenButton.GetComponentInParent<CanvasRenderer>().GetColor() == pressedColor) {
            if (command == 3)
                return;
            commandTracker.AttackGen();
            command = 3;
        }
        if (AttackBaseButton.GetComponentInParent<CanvasRenderer>().GetColor() == pressedColor) {
            if (command == 4)
                return;
            commandTracker.AttackBase();
            command = 4;
        }

        DefendGenButton.image.color = Color.white;
        DefendBaseButton.image.color = Color.white;
        AttackGenButton.image.color = Color.white;
        AttackBaseButton.image.color = Color.white;

        if (command == 1) {
            DefendGenButton.image.color = Color.grey;
        }
        if (command == 2) {
            DefendBaseButton.image.color = Color.grey;
        }
        if (command == 3) {
            AttackGenButton.image.color = Color.grey;
        }
        if (command == 4) {
            AttackBaseButton.image.color = Color.grey;
        }
	}
}
