/*
 * This is the abstract base for the GALNELOR sequencer events. It links each event to a shared
 * Sequencer that carries an owner, a relative target, a uniqueID and a skip flag. Setup must run
 * before playback, because it gives every event under the sequence that Sequencer and calls
 * OnSetup. FireEvent is sealed. Subclasses override OnFireEvent, which runs only while the owner
 * passes SequencerModule's check. StopEvent falls through to EndEvent. The animation helpers
 * forward to an Actor unless the actor is null, the action name is empty, or the sequencer asks
 * for actions to be skipped.
 */
using UnityEngine;
using WellFired;

namespace GALNELOR
{
    [System.Serializable]
    [ExecuteInEditMode]
    public abstract class USSequencerEventBase : USEventBase
    {
        protected WrapMode wrapMode;
        /// <summary>
        /// Each event starts with its own new Sequencer. Setup replaces it with the shared one, so
        /// before Setup the properties and skip checks read this placeholder.
        /// </summary>
        protected Sequencer sequencer = new Sequencer();
        /// <summary>
        /// 会影响事件的物体变换
        /// </summary>
        public Transform AffectedTransform
        {
            get { return AffectedObject != null ? AffectedObject.transform : null; }
        }
        /// <summary>
        /// 当前主角
        /// </summary>
        public BaseObject Owner
        {
            // With no owner set, this falls back to the hero held by GameDataManager.
            get { return sequencer.owner == null ? GameDataManager.Instance().Hero : sequencer.owner; }
        }
        /// <summary>
        /// 获取事件的目标
        /// </summary>
        public BaseObject Relative
        {
            // Unlike Owner, this has no fallback and returns whatever the sequencer holds.
            get { return sequencer.relative; }
        }
        /// <summary>
        /// 获取子类对象
        /// </summary>
        public GameObject[] GetAffectedChildrenObjects()
        {
            // This returns null, not an empty array, when there is no affected object or it has no
            // children. Only direct children are listed, in sibling order.
            if (AffectedObject != null && AffectedObject.transform.childCount > 0)
            {
                Transform parent = AffectedObject.transform;
                int countAffactedObjects = parent.childCount;
                GameObject[] objs = new GameObject[countAffactedObjects];
                for (int i = 0; i < countAffactedObjects; i++)
                {
                    Transform childTransform = parent.GetChild(i);
                    objs[i] = childTransform.gameObject;
                }

                return objs;
            }

            return null;
        }
        /// <summary>
        /// 获取子类对象
        /// </summary>
        public Transform[] GetAffectedChildren()
        {
            // This is the Transform version of GetAffectedChildrenObjects, with the same null
            // result and direct-children-only order.
            if (AffectedObject != null && AffectedObject.transform.childCount > 0)
            {
                Transform parent = AffectedObject.transform;
                int countAffactedObjects = parent.childCount;
                Transform[] objs = new Transform[countAffactedObjects];
                for (int i = 0; i < countAffactedObjects; i++)
                {
                    objs[i] = parent.GetChild(i);
                }

                return objs;
            }

            return null;
        }
        /// <summary>
        /// 获取占位对象身上的role对像
        /// </summary>
        public Actor GetOwnerActor()
        {
            return Owner.actor;
        }
        /// <summary>
        /// 获取目标占位对象身上的role对像
        /// </summary>
        public Actor GetRelativeActor()
        {
            // This reads relative directly, without the hero fallback that GetOwnerActor gets
            // through Owner.
            return sequencer.relative.actor;
        }


        public static void Setup(ISequencer sequencer)
        {
            // The cast throws InvalidCastException if the ISequencer passed in is any type other
            // than Sequencer.
            Sequencer Sequence = (Sequencer)sequencer;
            // Unity's GetComponentsInChildren covers the root and its descendants but skips
            // inactive objects by default. Events on those objects keep their placeholder
            // Sequencer.
            USSequencerEventBase[] components = Sequence.sequencer.GetComponentsInChildren<USSequencerEventBase>();
            for (int componentIndex = 0; componentIndex < components.Length; ++componentIndex)
            {
                // The shared Sequencer is assigned before OnSetup, so an override can already read
                // Owner and Relative.
                components[componentIndex].sequencer = Sequence;
                components[componentIndex].OnSetup(Sequence);
            }
        }

        /// <summary>
        /// 判断所有者是否已经销毁
        /// </summary>
        public bool IsSequencerValid()
        {
            //判断owner是否顺利释放
            if (!SequencerModule.IsValid(sequencer.owner, sequencer.uniqueID) &&
                                                sequencer.owner != null)
            {
                // This is reached only when an owner is set and SequencerModule rejects it with
                // this sequencer's uniqueID. A null owner is always treated as valid.
                return false;
            }
            return true;
        }

        protected virtual void OnSetup(Sequencer sequencer)
        {

        }

        /// <summary>
        /// 当事件被首次触发时调用
        /// </summary>
        public sealed override void FireEvent()
        {
            // When the check fails OnFireEvent is skipped, so state that subclasses cache there,
            // such as USRotationEvent's children, stays unset.
            if(!IsSequencerValid()){
                return;
            }
            OnFireEvent();
        }
        /// <summary>
        /// 当事件被首次触发时调用
        /// </summary>
        public virtual void OnFireEvent()
        {
        }
        /// <summary>
        /// 当事件正在被处理时被执行
        /// </summary>
        public override void ProcessEvent(float deltaTime)
        {

        }
        /// <summary>
        /// 当事件停止进行处理时调用
        /// </summary>
        public override void EndEvent()
        {

        }
        /// <summary>
        /// 如果时间线停止了，才会调用
        /// </summary>
        public override void StopEvent()
        {
            // Stopping the timeline reuses EndEvent, so subclasses put their cleanup in one place;
            // USShakeCamera relies on this to halt the shake.
            EndEvent();
        }
        /// <summary>
        /// 是否跳过动作
        /// </summary>
        protected bool IsSkipAction(Actor who, string actionName)
        {
            // For example, a valid actor with an empty actionName still skips. A true skipAction
            // skips every call whatever the arguments.
            return who == null || string.IsNullOrEmpty(actionName) || sequencer.skipAction;
        }
        protected bool IsSkipAction(Actor who)
        {
            // This overload checks only the actor and the skip flag.
            return who == null || sequencer.skipAction;
        }
        /// <summary>
        /// 播放role动作
        /// </summary>
        protected void Play(Actor who, string actionName)
        {
            if (IsSkipAction(who, actionName))
                return;
            // This runs only with a non-null actor, a non-empty name and skipAction false.
            who.Play(actionName);
        }
        /// <summary>
        /// 播放淡出动作
        /// </summary>
        protected void CrossFade(Actor who, string actionName, float fadeLength)
        {
            if (IsSkipAction(who, actionName))
                return;
            // This uses the same skip rules as Play. fadeLength is passed through unchanged.
            who.CrossFade(actionName, fadeLength);
        }

        /// <summary>
        /// 停止动作
        /// </summary>
        protected void StopAction(Actor who, string actionName)
        {
            if (IsSkipAction(who, actionName))
                return;
            // This uses the same skip rules as Play, so a skipped sequence neither starts nor
            // stops actions.
            who.StopAction(actionName);
        }
    }
}
