// Stand-in for the Unity engine's Animator: keeps parameters and the current state. A controller file
// (Resources/<path>.controller) lists the states, the StateMachineBehaviours of each and the transitions:
//   state NAME: BehaviourType field=value ...      (the first state is the default)
//   NAME|any -> NAME: param=true|false|trigger ...  (all conditions must hold; a trigger is used up;
//                                                    exit=T holds once the state has run T seconds)
// On entering a state its behaviours get OnStateEnter; OnStateUpdate each frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime;
        public float length;
        public int shortNameHash { get { return Animator.StringToHash(name ?? ""); } }
        public int fullPathHash { get { return shortNameHash; } }
        public bool IsName(string n) { return name == n; }
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class RuntimeAnimatorController : Object
    {
        internal class State { public string name; public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>(); }
        internal class Transition { public string from, to; public List<(string, string)> conditions = new List<(string, string)>(); }
        internal readonly List<State> states = new List<State>();
        internal readonly List<Transition> transitions = new List<Transition>();

        internal static RuntimeAnimatorController Parse(string text, string name)
        {
            var controller = new RuntimeAnimatorController { name = name };
            foreach (var raw in text.Replace("\r", "").Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int colon = line.IndexOf(':');
                string head = line.Substring(0, colon).Trim();
                var tokens = line.Substring(colon + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (head.StartsWith("state "))
                {
                    var s = new State { name = head.Substring(6).Trim() };
                    StateMachineBehaviour current = null;
                    foreach (var t in tokens)
                    {
                        int eq = t.IndexOf('=');
                        if (eq < 0)
                        {
                            current = (StateMachineBehaviour)Activator.CreateInstance(FindBehaviour(t));
                            s.behaviours.Add(current);
                            continue;
                        }
                        var f = current.GetType().GetField(t.Substring(0, eq));
                        string v = t.Substring(eq + 1);
                        object value = f.FieldType == typeof(string[]) ? v.Split(',') : f.FieldType == typeof(string) ? v : Convert.ChangeType(v, f.FieldType, System.Globalization.CultureInfo.InvariantCulture);
                        f.SetValue(current, value);
                    }
                    controller.states.Add(s);
                }
                else
                {
                    var ends = head.Split(new[] { "->" }, StringSplitOptions.None);
                    var transition = new Transition { from = ends[0].Trim(), to = ends[1].Trim() };
                    foreach (var t in tokens)
                    {
                        int eq = t.IndexOf('=');
                        transition.conditions.Add(eq < 0 ? (t, "trigger") : (t.Substring(0, eq), t.Substring(eq + 1)));
                    }
                    controller.transitions.Add(transition);
                }
            }
            return controller;
        }

        static Type FindBehaviour(string name)
        {
            foreach (var asm in Engine.Assemblies.Concat(AppDomain.CurrentDomain.GetAssemblies()).Distinct())
                foreach (var t in asm.GetTypes())
                    if (t.Name == name && typeof(StateMachineBehaviour).IsAssignableFrom(t)) return t;
            throw new ArgumentException("No StateMachineBehaviour " + name);
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>Path of the controller file under Resources (without .controller).</summary>
        public string controllerPath = "";
        public float speed = 1f;
        public bool applyRootMotion;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        RuntimeAnimatorController controller;
        string state = "";
        float stateTime;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return Controller(); }
            set { controller = value; }
        }

        RuntimeAnimatorController Controller()
        {
            if (controller == null && controllerPath.Length > 0)
            {
                string file = Path.Combine(Resources.root, controllerPath + ".controller");
                controller = RuntimeAnimatorController.Parse(File.ReadAllText(file), controllerPath);
            }
            return controller;
        }

        /// <summary>
        /// This uses string.GetHashCode, which on .NET Core can differ from one run to the next,
        /// while Unity's StringToHash gives a fixed value for a name.
        /// </summary>
        public static int StringToHash(string name) { return name.GetHashCode(); }
        public string CurrentState { get { return state; } }
        public IReadOnlyDictionary<string, object> Parameters { get { return parameters; } }

        /// <summary>
        /// Each setter checks the transitions at once, so the state can change inside this call;
        /// Unity checks them when the animator next updates.
        /// </summary>
        public void SetBool(string name, bool value) { parameters[name] = value; Evaluate(); }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetTrigger(string name) { parameters[name] = "trigger"; Evaluate(); }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void SetFloat(string name, float value) { parameters[name] = value; Evaluate(); }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }
        public void SetInteger(string name, int value) { parameters[name] = value; Evaluate(); }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }

        /// <summary>
        /// Every Play overload ignores the layer and normalizedTime, and CrossFade ignores its
        /// duration: all of them switch state at once, with no blend.
        /// </summary>
        public void Play(string stateName) { Enter(stateName); }
        public void Play(string stateName, int layer) { Enter(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { Enter(stateName); }
        public void CrossFade(string stateName, float duration) { Enter(stateName); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            // The length is always 1 and normalizedTime holds the seconds spent in the state, so
            // it matches Unity's fraction of the clip only for a one-second clip.
            return new AnimatorStateInfo { name = state, normalizedTime = stateTime, length = 1f };
        }

        void Enter(string name)
        {
            var c = Controller();
            var old = c?.states.FirstOrDefault(s => s.name == state);
            if (old != null) foreach (var b in old.behaviours) b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
            state = name;
            stateTime = 0;
            var next = c?.states.FirstOrDefault(s => s.name == name);
            if (next != null) foreach (var b in next.behaviours) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        bool Holds(string param, string want)
        {
            if (param == "exit") return stateTime >= float.Parse(want, System.Globalization.CultureInfo.InvariantCulture) - 1e-4f;
            parameters.TryGetValue(param, out var v);
            if (want == "trigger") return v as string == "trigger";
            if (want == "true" || want == "false") return (v is bool b && b) == (want == "true");
            return v != null && Convert.ToSingle(v) == float.Parse(want, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Takes the first transition out of the current state (or from any state) whose conditions hold.</summary>
        void Evaluate()
        {
            var c = Controller();
            if (c == null || !gameObject.activeInHierarchy) return;
            if (state == "" && c.states.Count > 0) Enter(c.states[0].name);
            for (int guard = 0; guard < 8; guard++)
            {
                var t = c.transitions.FirstOrDefault(x => (x.from == state || (x.from == "any" && x.to != state)) && x.conditions.All(k => Holds(k.Item1, k.Item2)));
                if (t == null) return;
                foreach (var k in t.conditions) if (k.Item2 == "trigger") parameters.Remove(k.Item1);
                Enter(t.to);
            }
        }

        void OnEnable() { if (state == "") Evaluate(); }

        void Update()
        {
            stateTime += Time.deltaTime * speed;
            Evaluate();
            var s = Controller()?.states.FirstOrDefault(x => x.name == state);
            if (s != null) foreach (var b in s.behaviours) b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        public void Update(float deltaTime) { stateTime += deltaTime; Evaluate(); }
        /// <summary>
        /// Rebind empties the parameters and re-enters the first state; Unity instead resets the
        /// parameters to the controller's default values, which need not be false or zero.
        /// </summary>
        public void Rebind() { parameters.Clear(); state = ""; Evaluate(); }
    }
}
