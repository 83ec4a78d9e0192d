// Stand-ins for uSequencer's editor attributes on event classes: they only carry their text.
using System;

namespace WellFired
{
    [AttributeUsage(AttributeTargets.Class)]
    public class USequencerFriendlyNameAttribute : Attribute
    {
        public string friendlyName;
        public USequencerFriendlyNameAttribute(string name) { friendlyName = name; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class USequencerEventAttribute : Attribute
    {
        public string eventPath;
        public USequencerEventAttribute(string path) { eventPath = path; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class USequencerEventHideDurationAttribute : Attribute { }
}
