/*
 * Names six user actions, each pinned to an explicit integer from zero to five.
 */
namespace FFXISwitchMon
{
    public enum ActionCommand
    {
        ActivateNext = 0,
        ActivatePrev = 1,
        ToggleZoom = 2,
        ToggleMagnifiers = 3,
        CycleSets = 4,
        OpenMenu = 5,
    }
}
