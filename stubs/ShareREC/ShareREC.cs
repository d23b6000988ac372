// Stand-in for the ShareREC screen recorder (a device's recorder): it keeps each recording's start
// and stop times, the last recording's length in the phone's data folder, and says what it does;
// it records no pictures.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace com.mob
{
    public delegate void FinishedRecordEvent(Exception ex);

    public class ShareREC
    {
        public static float StartedAt = -1f, StoppedAt = -1f;
        public static bool IsRecording => StartedAt >= 0 && StoppedAt < StartedAt;
        static string LastFile => Path.Combine(Application.persistentDataPath, "ShareREC-last.txt");
        static string Last => File.Exists(LastFile) ? File.ReadAllText(LastFile) : null;

        public static void startRecoring()
        {
            StartedAt = Time.time;
            Debug.Log("ShareREC: recording started at " + StartedAt.ToString("F1") + "s");
        }

        public static void stopRecording(FinishedRecordEvent evt)
        {
            Exception ex = IsRecording ? null : new InvalidOperationException("not recording");
            if (ex == null) { StoppedAt = Time.time; File.WriteAllText(LastFile, (StoppedAt - StartedAt).ToString("F1")); }
            Debug.Log(ex == null ? "ShareREC: recording stopped, " + (StoppedAt - StartedAt).ToString("F1") + "s long" : "ShareREC: " + ex.Message);
            evt?.Invoke(ex);
        }

        public static void playLastRecording()
        {
            string last = Last;
            Debug.Log(last == null ? "ShareREC: no recording to play" : "ShareREC: playing the last recording, " + last + "s long");
        }

        public static void editLastingRecording(string text, Hashtable userData, Action<Exception> closeEvent)
        {
            string last = Last;
            // ShareREC's own call opens its editor on the last recording and reports the editor's
            // closing through closeEvent; this one only logs, and neither userData nor closeEvent
            // is used, so closeEvent is never called.
            Debug.Log(last == null ? "ShareREC: no recording to edit" : "ShareREC: editing the last recording, " + last + "s long, with the text \"" + text + "\"");
        }
    }
}
