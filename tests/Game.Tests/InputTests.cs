/*
 * Tests InputManager in three areas: axis smoothing in getAxis, pad detection from the joystick
 * names, and which pad button names count as jump for each controller setting.
 */
using UnityEngine;
using Xunit;

public class InputTests : World {
    [Fact]
    public void getAxis_ramps_both_axes_at_sens_a_second_clamps_snaps_to_zero_on_reversal_and_eases_back() {
        Host.frame();
        var axis = Vector3.zero;
        Input.set("Horizontal", 1);
        Input.set("Vertical", 1);
        // One call from rest moves each held axis by 0.05.
        Assert.Equal(new Vector3(0.05f, 0.05f, 0), InputManager.getAxis(ref axis));
        for (int i = 0; i < 30; i++) InputManager.getAxis(ref axis);
        Assert.Equal(new Vector3(1, 1, 0), axis);
        Input.releaseAll();
        Input.set("Horizontal", -1);
        // Reversing Horizontal snaps x straight to 0. The released Vertical eases down by 0.05 a
        // call: 1 becomes 0.95, and two more calls give 0.85.
        InputManager.getAxis(ref axis);
        Assert.Equal(0f, axis.x);
        Assert.Equal(0.95f, axis.y, 4);
        Input.releaseAll();
        InputManager.getAxis(ref axis);
        InputManager.getAxis(ref axis);
        Assert.Equal(0f, axis.x);
        Assert.Equal(0.85f, axis.y, 4);
    }

    [Theory]
    [InlineData("", false, true)]
    [InlineData("|", false, true)]
    [InlineData("Generic USB Pad", true, false)]
    [InlineData("|Wireless XBOX Controller", true, true)]
    public void controller_choice_follows_joystick_names(string names, bool pad, bool xbox) {
        // "" stands for no joysticks and "|" for two empty names. In both cases calcUseJoystick is
        // false while calcContainXbox is true.
        Input.joystickNames = names == "" ? new string[0] : names.Split('|');
        Assert.Equal(pad, InputManager.calcUseJoystick());
        Assert.Equal(xbox, InputManager.calcContainXbox());
    }

    [Theory]
    [InlineData("Xbox One Controller", 0, "xbox.Jump", true)]
    [InlineData("Generic USB Pad", 0, "xbox.Jump", false)]
    [InlineData("Generic USB Pad", 2, "xbox.Jump", true)]
    [InlineData("Xbox One Controller", 3, "xbox.Jump", false)]
    [InlineData("Xbox One Controller", 3, "gen.Jump", true)]
    public void pad_buttons_count_by_detected_or_forced_mapping(string pad, int opController, string button, bool jumps) {
        Input.joystickNames = new[] { pad };
        // With 0 the detected pad picks the mapping. The cases show 2 turning "xbox." buttons on
        // for a generic pad and 3 switching an Xbox pad to the "gen." names.
        InputManager.opController = opController;
        Input.set(button, 1);
        Assert.Equal(jumps, InputManager.jumpDown);
    }
}
