// Stand-ins for uSequencer's runtime recording: nothing is captured; only the recording state is kept.
using UnityEngine;

namespace WellFired
{
    public static class USRuntimeUtility
    {
        public static bool IsRecording { get; private set; }
        public static USSequencer RecordingSequence { get; private set; }
        public static string RecordingPath { get; private set; }
        public static int RecordingFramerate { get; private set; }
        public static int RecordingUpscale { get; private set; }

        static USRuntimeUtility()
        {
            EngineHost.Cleared += StopRecordingSequence;
        }

        public static void StartRecordingSequence(USSequencer sequence, string path, int framerate, int upscale)
        {
            IsRecording = true;
            RecordingSequence = sequence;
            RecordingPath = path;
            RecordingFramerate = framerate;
            RecordingUpscale = upscale;
        }

        public static void StopRecordingSequence()
        {
            IsRecording = false;
            RecordingSequence = null;
        }
    }

    public static class USRecordRuntimePreferences
    {
        public static string CapturePath = "Captures";
    }

    public static class USRecord
    {
        public static int GetFramerate() { return 60; }
        public static int GetUpscaleAmount() { return 1; }
    }
}
