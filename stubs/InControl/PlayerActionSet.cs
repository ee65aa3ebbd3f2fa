// Stand-in for InControl.PlayerActionSet (asset-store input package): a game's actions, their last input kind, saved bindings.
using System.Collections.Generic;
using System.Text;

namespace InControl {
    public abstract class PlayerActionSet {
        readonly List<PlayerAction> actions = new List<PlayerAction>();

        public IReadOnlyList<PlayerAction> Actions => actions;
        public BindingSourceType LastInputType { get; internal set; }

        public PlayerAction CreatePlayerAction(string name) {
            var action = new PlayerAction(name, this);
            actions.Add(action);
            return action;
        }

        public PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY) {
            return new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);
        }

        internal bool IsBoundElsewhere(BindingSource binding, PlayerAction except) {
            foreach (var action in actions) {
                if (action != except && action.HasBinding(binding)) return true;
            }
            return false;
        }

        // One line per action: "Name=Key:A;Device:LeftStickLeft;Mouse:RightButton".
        public string Save() {
            var sb = new StringBuilder();
            foreach (var action in actions) {
                sb.Append(action.Name).Append('=').Append(string.Join(";", action.Bindings)).Append('\n');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads the plain-text lines that Save writes. InControl itself saves and loads bindings
        /// as Base64-encoded binary data, so a string saved by the real package will not load here.
        /// </summary>
        public void Load(string data) {
            if (string.IsNullOrEmpty(data)) return;
            foreach (var line in data.Split('\n')) {
                int eq = line.IndexOf('=');
                if (eq < 0) continue;
                var action = actions.Find(a => a.Name == line.Substring(0, eq));
                if (action == null) continue;
                action.ClearBindings();
                foreach (var item in line.Substring(eq + 1).Split(';')) {
                    action.AddBinding(BindingSource.Parse(item));
                }
            }
        }
    }
}
