// Stand-in for FMOD and its Unity integration: no sound; a bus keeps its volume, events print a line.
using System;
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

namespace FMOD {
    public struct GUID { public int Data1; }
}

namespace FMOD.Studio {
    public enum STOP_MODE { IMMEDIATE }

    public class Bus {
        float volume = 1;
        public void setVolume(float volume) => this.volume = volume;
        public void getVolume(out float volume) => volume = this.volume;
    }

    public struct EventInstance {
        string path;
        internal EventInstance(string path) => this.path = path;
        public void start() => Console.WriteLine($"FMOD: start {path}");
        public void stop(STOP_MODE mode) => Console.WriteLine($"FMOD: stop {path}");
        public void release() => path = null;
        public void clearHandle() => path = null;
        public bool isValid() => path != null;
    }
}

namespace FMODUnity {
    public struct EventReference { public string Path; }

    public static class RuntimeManager {
        static readonly Dictionary<string, Bus> buses = new();

        public static Bus GetBus(string path) => buses.TryGetValue(path, out var bus) ? bus : buses[path] = new Bus();
        /// <summary>
        /// Only prints a line; FMOD would play the event at that position.
        /// </summary>
        public static void PlayOneShot(EventReference eventReference, Vector3 position) => Console.WriteLine($"FMOD: one-shot {eventReference.Path} at {position}");
        public static void PlayOneShot(FMOD.GUID guid, Vector3 position) => Console.WriteLine($"FMOD: one-shot guid {guid.Data1:x8} at {position}");
        public static EventInstance CreateInstance(EventReference eventReference) => new(eventReference.Path);
    }
}
