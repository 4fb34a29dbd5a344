// Stand-in for Unity's Animator: a plain state machine, no clips and no root motion. Play enters a state;
// a played state goes back to "Idle" after its length (a default, settable per state by the host) unless
// its bool is on; SetBool(name, true) while in Idle enters state name, false leaves it for Idle. The host
// may list the controller's states (Play of another logs Unity's warning and does nothing) and give a
// state a pose: a bone's local position while the state plays.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        string state = "Idle";
        float stateTime;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> lengths = new Dictionary<string, float>();
        Dictionary<string, List<(Transform bone, Vector3 position)>> poses = new Dictionary<string, List<(Transform, Vector3)>>();
        Dictionary<Transform, Vector3> restPositions = new Dictionary<Transform, Vector3>();
        HashSet<string> states;

        public float defaultLength = 0.6f;
        public float lookAtWeight;
        public Vector3 lookAtPosition;

        public string CurrentState => state;

        internal override void AfterClone()
        {
            bools = new Dictionary<string, bool>(bools);
            lengths = new Dictionary<string, float>(lengths);
            if (states != null) states = new HashSet<string>(states);
        }

        bool Known(string stateName) => states == null || states.Contains(stateName);

        // The poses' bones are the clone's own.
        internal override void Remap(System.Func<Object, Object> map)
        {
            poses = poses.ToDictionary(p => p.Key, p => p.Value.Select(b => ((Transform)map(b.bone), b.position)).ToList());
            restPositions = restPositions.ToDictionary(r => (Transform)map(r.Key), r => r.Value);
        }

        public void Play(string stateName)
        {
            if (!Known(stateName))
            {
                Debug.LogWarning("Animator.GotoState: State could not be found");
                return;
            }
            Enter(stateName);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (value && state == "Idle" && Known(name)) Enter(name);
            else if (!value && state == name) Enter("Idle");
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);

        public void SetLookAtWeight(float weight) => lookAtWeight = weight;
        public void SetLookAtPosition(Vector3 position) => lookAtPosition = position;

        // Host: the controller's states, a state's length, a bone's position while a state plays.
        public void SetStates(IEnumerable<string> names) => states = new HashSet<string>(names) { "Idle" };
        public void SetLength(string stateName, float seconds) => lengths[stateName] = seconds;

        public void SetPose(string stateName, Transform bone, Vector3 localPosition)
        {
            if (!restPositions.ContainsKey(bone)) restPositions[bone] = bone.localPosition;
            if (!poses.TryGetValue(stateName, out var list)) poses[stateName] = list = new List<(Transform, Vector3)>();
            list.Add((bone, localPosition));
        }

        void Enter(string stateName)
        {
            state = stateName;
            stateTime = 0;
            foreach (var rest in restPositions) rest.Key.localPosition = rest.Value;
            if (poses.TryGetValue(stateName, out var list))
                foreach (var (bone, position) in list) bone.localPosition = position;
        }

        internal void Tick(float deltaTime)
        {
            stateTime += deltaTime;
            if (state != "Idle" && !GetBool(state) && stateTime >= (lengths.TryGetValue(state, out var length) ? length : defaultLength))
                Enter("Idle");
            if (state == "Idle")
            {
                var on = bools.FirstOrDefault(b => b.Value && Known(b.Key)).Key;
                if (on != null) Enter(on);
            }
        }
    }
}
