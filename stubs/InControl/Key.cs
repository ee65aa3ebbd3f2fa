// Stand-in for InControl.Key (asset-store input package): the keyboard keys an action can be bound to.
namespace InControl {
    public enum Key {
        None,
        LeftShift, RightShift, LeftAlt, RightAlt, LeftControl, RightControl,
        Escape, Space, Return, Tab, Backspace,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Key0, Key1, Key2, Key3, Key4, Key5, Key6, Key7, Key8, Key9,
        LeftArrow, RightArrow, UpArrow, DownArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }
}
