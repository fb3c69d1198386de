// Stand-in for UnityEngine.Animator (engine stand-in, see README): a placeholder that plays zero-length
// clips. Enabling it plays its default clip and SetTrigger plays that state's clip; every clip ends with
// one animation event, sent on the next frame as the message "OnAnimationEvent" to the Animator's
// GameObject, with the state's name as its argument (null for the default clip). A clip started before
// the last one's event went out replaces it.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public const string EventMethod = "OnAnimationEvent";

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) { Engine.QueueAnimatorEvent(this, name); }

        internal override void EngineEnable() { Engine.QueueAnimatorEvent(this, null); }
    }
}
