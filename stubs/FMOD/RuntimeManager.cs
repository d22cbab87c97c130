// Stand-in for FMOD's Unity integration (FMODUnity, FMOD.Studio): no sound is made. Each event
// started or changed is written as one line to the console and kept in RuntimeManager.Events.
using System.Collections.Generic;
using System.Linq;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    public struct EventReference
    {
        public string Path;

        public bool IsNull => string.IsNullOrEmpty(Path);
    }

    public static class RuntimeManager
    {
        /// <summary>Every event started, in order.</summary>
        public static readonly List<EventInstance> Events = new List<EventInstance>();

        public static EventInstance CreateInstance(EventReference eventReference) => new EventInstance(eventReference.Path);

        public static void PlayOneShot(EventReference eventReference, Vector3 position)
        {
            EventInstance instance = CreateInstance(eventReference);
            instance.Position = position;
            instance.start();
            instance.release();
        }
    }
}

namespace FMOD.Studio
{
    public class EventInstance
    {
        public readonly string Path;
        public Vector3 Position;
        public readonly Dictionary<string, float> Parameters = new Dictionary<string, float>();
        bool _started;

        internal EventInstance(string path) { Path = path; }

        public void setParameterByName(string name, float value)
        {
            Parameters[name] = value;
            if (_started) Log("set");
        }

        public void start()
        {
            _started = true;
            FMODUnity.RuntimeManager.Events.Add(this);
            Log("start");
        }

        /// <summary>The stand-in holds nothing to free.</summary>
        public void release() { }

        void Log(string what) =>
            System.Console.WriteLine($"FMOD {what} {Path} at {Position}" + string.Concat(Parameters.Select(p => $", {p.Key}={p.Value}")));
    }
}
