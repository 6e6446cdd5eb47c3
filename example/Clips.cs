// The engine's animation clips that the scripts rely on for timed events: the host plays them.
using System.Collections;
using UnityEngine;

namespace WallBreaker.Example
{
    // A clip that sends its event every interval while the object's Animator is enabled (the
    // time-attack timer's changeCount each second).
    public class TimerClip : MonoBehaviour
    {
        public string eventName = "changeCount";
        public float interval = 1f;
        private float elapsed;

        private void Update()
        {
            Animator animator = GetComponent<Animator>();
            if (animator == null || !animator.enabled) return;
            elapsed += Time.deltaTime;
            if (elapsed >= interval)
            {
                elapsed -= interval;
                SendMessage(eventName);
            }
        }
    }

    // The "Danger" state's clip: when it has played to its end (the count still at the limit), its
    // last frame sends the fail event.
    public class DangerClip : MonoBehaviour
    {
        public string eventName = "Fail";
        public float length = 3f;
        private float inDanger;

        private void Update()
        {
            Animator animator = GetComponent<Animator>();
            bool danger = animator != null && animator.enabled && animator.Played.Count > 0 && animator.Played[animator.Played.Count - 1] == "Danger";
            inDanger = danger ? inDanger + Time.deltaTime : 0f;
            if (inDanger >= length)
            {
                inDanger = float.MinValue;
                SendMessage(eventName);
            }
        }
    }

    // A clip with one event: each time the Animator plays the state, the event is sent (the boss's
    // "heal" clip calls Heal).
    public class StateEventClip : MonoBehaviour
    {
        public string state;
        public string eventName;
        private int seen;

        public void Init(string stateName, string eventToSend)
        {
            state = stateName;
            eventName = eventToSend;
        }

        private void Update()
        {
            Animator animator = GetComponent<Animator>();
            for (; seen < animator.Played.Count; seen++)
                if (animator.Played[seen] == state) Reached();
        }

        protected virtual void Reached()
        {
            SendMessage(eventName);
        }
    }

    // A clip that switches a part on when its state plays and whose last frame sends its event to the
    // part (Bocksu's "Dampsirol" swings its punch's attack in, then calls the attack's Hide).
    public class PartClip : StateEventClip
    {
        public GameObject part;
        public float length = 0.5f;

        protected override void Reached()
        {
            part.SetActive(true);
            StopAllCoroutines();
            StartCoroutine(End());
        }

        private IEnumerator End()
        {
            yield return new WaitForSeconds(length);
            part.SendMessage(eventName);
        }
    }
}
