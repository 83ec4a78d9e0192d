/*
 * Loads a sequence prefab from Resources under Prefabs/Sequencer/, instantiates it and starts its
 * USSequencer. Each playing sequence is stored in a static table under a new unique id. An entry
 * leaves the table when playback finishes or when its owner is released. IsValid lets event code
 * check whether a sequence it belongs to is still live.
 */
using System.Collections.Generic;
using UnityEngine;
using WellFired;

// 序列模块：为所有者加载并播放序列预设，记录唯一id，播完或释放所有者后id失效
namespace GALNELOR
{
    public static class SequencerModule
    {
        private const string SEQUENCER_PATH = "Prefabs/Sequencer/";
        private static int _nUniqueID = 0;
        private static readonly Dictionary<int, Sequencer> _dicSequencer = new Dictionary<int, Sequencer>();

        public static Sequencer Play(string name, BaseObject owner, BaseObject relative = null, System.Action finished = null)
        {
            GameObject prefab = Resources.Load(SEQUENCER_PATH + name) as GameObject;
            if (prefab == null)
            {
                Debug.LogWarning("Sequencer not found: " + name);
                return null;
            }
            GameObject go = Object.Instantiate(prefab) as GameObject;
            Sequencer sequencer = new Sequencer();
            sequencer.owner = owner;
            sequencer.relative = relative;
            // Pre-increment makes the first id 1. Ids keep counting up and are never reused, so a
            // stale id cannot match a later sequence.
            sequencer.uniqueID = ++_nUniqueID;
            sequencer.sequencer = go.GetComponentInChildren<USSequencer>();
            // The entry is registered before Setup and Play, so events that fire while the
            // sequence starts already pass IsValid.
            _dicSequencer[sequencer.uniqueID] = sequencer;

            USSequencerEventBase.Setup(sequencer);
            // The closure captures go and this Sequencer. On finish it drops the entry, destroys
            // the instance, then calls finished. If Release already removed the entry, Remove
            // finds no key and does nothing.
            sequencer.sequencer.PlaybackFinished += delegate(USSequencer s)
            {
                _dicSequencer.Remove(sequencer.uniqueID);
                Object.Destroy(go);
                if (finished != null)
                {
                    finished();
                }
            };
            sequencer.sequencer.Play();
            return sequencer;
        }

        public static bool IsValid(BaseObject owner, int uniqueID)
        {
            Sequencer sequencer;
            // Both the id and the owner must match, so an id that outlived its sequence or was
            // released returns false.
            return _dicSequencer.TryGetValue(uniqueID, out sequencer) && sequencer.owner == owner;
        }

        // 释放所有者：它的序列事件不再触发
        public static void Release(BaseObject owner)
        {
            // The values are copied first because removing from the dictionary while enumerating
            // its Values would throw. Only the table entries go; the instances keep playing until
            // their finish handlers run.
            foreach (Sequencer sequencer in new List<Sequencer>(_dicSequencer.Values))
            {
                if (sequencer.owner == owner)
                {
                    _dicSequencer.Remove(sequencer.uniqueID);
                }
            }
        }
    }
}
