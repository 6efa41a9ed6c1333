/*
 * Wraps Unity's input for keyboard and controllers. Each action checks the plain button name, then
 * the "xbox." and "gen." mappings; which mapping is accepted depends on opController and on
 * controller detection. opController 3 forces the generic mapping and 2 forces the Xbox one.
 * getAxis smooths the raw axes into a ramped value that the caller keeps between frames.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
    
    public static int opController;

    static string[] names;
    public static bool useJoystick = false;
    public static bool containXbox = false;

    /// <summary>
    /// Sets the ramp rate of getAxis in units per second, so going from 0 to full takes about a
    /// third of a second.
    /// </summary>
    const float sens = 3;

    /// <summary>
    /// Returns true only when at least one reported controller name is non-empty. An array of empty
    /// names counts as no controller.
    /// </summary>
    public static bool calcUseJoystick() {

        //verificar se tem joystick conectado.
        names = Input.GetJoystickNames();
        useJoystick = names.Length > 0;
        if (useJoystick) {
            for (int i = 0; i < names.Length; i++) {
                if (!string.IsNullOrEmpty(names[i])) {
                    return useJoystick;
                }
            }
            useJoystick = false;
        }
        return useJoystick;
    }
    
    public static bool calcContainXbox() {
        // With no usable controller this returns true but leaves containXbox unchanged.
        if (!calcUseJoystick()) {
            return true;
        }

        bool no_empty = false;
        names = Input.GetJoystickNames();
        foreach (string nome in names) {
            if (nome.Length > 0) {
                no_empty = true;
            }
            // Matches any name containing xbox in any letter case.
            if (nome.ToLower().Contains("xbox")) {
                containXbox = true;
                return true;
            }
        }
        // Without an Xbox match, containXbox becomes true only if every name was empty.
        containXbox = !no_empty;
        return containXbox;
    }
    
    public static bool useXboxDefault { get { return opController != 3; } }
    public static bool useXbox { get { return opController == 2; } }
    public static bool useGen { get { return opController == 3; } }
    
    private static bool getButtonModel(string but) {
        // The Xbox mapping counts when opController is not 3 and either Xbox is forced or
        // detection finds one. Detection runs only while that button reads as held.
        if (useXboxDefault && Input.GetButton("xbox." + but)) {
            if (useXbox || calcContainXbox()) {
                return true;
            }
        }
        // The generic mapping counts when it is forced or when no Xbox controller has been
        // recorded.
        return Input.GetButton("gen." + but) && (useGen || !containXbox);
    }
    
    private static bool getButtonDownModel(string but) {
        if (useXboxDefault && Input.GetButtonDown("xbox." + but)) {
            if (useXbox || calcContainXbox()) {
                return true;
            }
        }
        return Input.GetButtonDown("gen." + but) && (useGen || !containXbox);
    }

    private static bool getAsButton(string but) {
        // Reads an Xbox axis as a button when it is positive, and only once containXbox has been
        // set.
        return containXbox && Input.GetAxisRaw("xbox." + but) > 0;
    }

    #region ACTION

    /// <summary>
    /// Despite its name, fireDown is true while fire is held, as is rollDown. jumpDown and
    /// pauseDown are true only on the frame of the press.
    /// </summary>
    public static bool fireDown {
        get { return Input.GetButton("Fire") || getButtonModel("Fire") || getAsButton("Fire"); }
    }
    public static bool rollDown {
        get { return Input.GetButton("Roll") || getButtonModel("Roll") || getAsButton("Roll"); }
    }
    public static bool jumpDown {
        get { return Input.GetButtonDown("Jump") || getButtonDownModel("Jump") || Input.GetKeyDown(KeyCode.Space); }
    }

    public static bool pauseDown {
        get { return getButtonDownModel("Pause"); }
    }

    /// <summary>
    /// Updates axis through ref and also returns it. The caller must keep the same variable between
    /// frames for the ramp to build up.
    /// </summary>
    public static Vector3 getAxis(ref Vector3 axis) {

        Vector3 AxisAux = Vector3.zero;
        AxisAux.x = Input.GetAxisRaw("Horizontal");
        AxisAux.y = Input.GetAxisRaw("Vertical");

        if (AxisAux.x != 0) {
            // Each clamp stops at zero on the far side, so reversing snaps through zero first. For
            // example, axis.x 0.6 with left pressed and deltaTime 0.02 gives 0.54, which clamps to
            // 0.
            if (AxisAux.x > 0) {
                axis.x = Mathf.Clamp(axis.x + sens * Time.deltaTime, 0, 1);
            } else {
                axis.x = Mathf.Clamp(axis.x - sens * Time.deltaTime, -1, 0);
            }
        } else if (axis.x != 0) {
            // With no input, the value falls back toward zero at the same rate and stops at zero.
            if (axis.x > 0) {
                axis.x = Mathf.Clamp(axis.x - sens * Time.deltaTime, 0, 1);
            } else {
                axis.x = Mathf.Clamp(axis.x + sens * Time.deltaTime, -1, 0);
            }
        }

        if (AxisAux.y != 0) {
            if (AxisAux.y > 0) {
                axis.y = Mathf.Clamp(axis.y + sens * Time.deltaTime, 0, 1);
            } else {
                axis.y = Mathf.Clamp(axis.y - sens * Time.deltaTime, -1, 0);
            }
        } else if (axis.y != 0) {
            if (axis.y > 0) {
                axis.y = Mathf.Clamp(axis.y - sens * Time.deltaTime, 0, 1);
            } else {
                axis.y = Mathf.Clamp(axis.y + sens * Time.deltaTime, -1, 0);
            }
        }

        return axis;
    }
    #endregion //ACTION
}
