// Stand-in for InControl.Mouse (asset-store input package): the mouse buttons an action can be bound to.
namespace InControl {
    public enum Mouse { None, LeftButton, RightButton, MiddleButton }
}
