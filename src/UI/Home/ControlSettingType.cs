/*
 * Declares three kinds of control setting: color, sprite and switch.
 */
namespace UI.Home {
    public enum ControlSettingType {
        COLOR, SPRITE, SWITCH
    }
}
