/*
 * Plays actions on the first active Animator in this object or its children, found again on every
 * call, and remembers the last action asked for. IsDone is true when there is no Animator, when
 * another action was requested or the current one was stopped, or when layer 0 is not in that
 * state. It is also true once normalizedTime reaches 1, as at 1.0 after one full pass of the clip.
 * FSMState polls it to finish actions.
 */
using UnityEngine;

// 角色动作：通过物体或子物体上的Animator播放动作，没有Animator时动作立即播完
namespace GALNELOR
{
    public class Actor : MonoBehaviour
    {
        private string _strAction;

        public BaseObject Owner { get; set; }

        private Animator GetAnimator()
        {
            return GetComponentInChildren<Animator>();
        }

        public void Play(string actionName)
        {
            _strAction = actionName;
            Animator animator = GetAnimator();
            if (animator != null)
            {
                animator.Play(actionName);
            }
        }

        public void CrossFade(string actionName, float fadeLength)
        {
            _strAction = actionName;
            Animator animator = GetAnimator();
            if (animator != null)
            {
                animator.CrossFade(actionName, fadeLength);
            }
        }

        public void StopAction(string actionName)
        {
            if (_strAction == actionName)
            {
                _strAction = null;
            }
        }

        // 动作已播完（或已被停止、被别的动作替换）
        public bool IsDone(string actionName)
        {
            Animator animator = GetAnimator();
            if (animator == null || _strAction != actionName)
            {
                return true;
            }
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            return !info.IsName(actionName) || info.normalizedTime >= 1f;
        }
    }
}
