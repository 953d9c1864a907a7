// Stand-in for FMOD's FMODUnity integration (not FMOD's code): RuntimeManager, StudioEventEmitter, ParamRef and EventRef; silent.
using System;
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    public static class RuntimeManager
    {
        private static readonly Dictionary<string, Bus.Data> buses = new Dictionary<string, Bus.Data>();

        /// <summary>A valid instance for a non-empty event path; an empty path gives an invalid handle.</summary>
        public static EventInstance CreateInstance(string path)
        {
            var instance = new EventInstance();
            // Any non-empty path gives a valid, silent instance here and an empty one an invalid
            // handle, whereas FMOD's RuntimeManager throws EventNotFoundException for a path its
            // loaded banks do not hold.
            if (!string.IsNullOrEmpty(path))
                instance.data = new EventInstance.Data { path = path };
            return instance;
        }

        public static Bus GetBus(string path)
        {
            // Any path, even an unknown one, makes and keeps a bus here; FMOD's RuntimeManager
            // throws BusNotFoundException for a bus it cannot find.
            if (!buses.TryGetValue(path ?? string.Empty, out Bus.Data data))
                buses[path ?? string.Empty] = data = new Bus.Data();
            return new Bus { data = data };
        }

        public static void PlayOneShot(string path, Vector3 position = default(Vector3))
        {
            // The position argument is ignored here, unlike FMOD, which sets the one-shot's 3D
            // position before starting it.
            EventInstance instance = CreateInstance(path);
            instance.start();
        }
    }

    [Serializable]
    public class ParamRef
    {
        public string Name;
        public float Value;
    }

    public class EventRefAttribute : PropertyAttribute
    {
    }

    public class StudioEventEmitter : MonoBehaviour
    {
        [EventRef]
        public string Event = "";
        public ParamRef[] Params = new ParamRef[0];

        [NonSerialized] private EventInstance instance;

        public EventInstance EventInstance
        {
            get { return instance; }
        }

        /// <summary>Starts a new instance of Event (stopping the one before), with Params applied.</summary>
        public void Play()
        {
            if (string.IsNullOrEmpty(Event))
                return;
            instance.stop(STOP_MODE.ALLOWFADEOUT);
            instance = RuntimeManager.CreateInstance(Event);
            foreach (ParamRef param in Params)
                SetParameter(param.Name, param.Value);
            instance.start();
        }

        public void Stop()
        {
            instance.stop(STOP_MODE.ALLOWFADEOUT);
        }

        public void SetParameter(string name, float value)
        {
            if (instance.getParameter(name, out ParameterInstance parameter) == FMOD.RESULT.OK)
                parameter.setValue(value);
        }
    }
}
