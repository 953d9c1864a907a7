// Stand-in for FMOD's FMOD.Studio API (not FMOD's code): silent; instances, parameters and buses keep the values they are given.
using System.Collections.Generic;

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_INVALID_HANDLE
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }

    /// <summary>A handle to a sound event; the default value is an invalid handle.</summary>
    public struct EventInstance
    {
        internal sealed class Data
        {
            public string path;
            public bool playing;
            public bool paused;
            public readonly Dictionary<string, ParameterInstance.Data> parameters = new Dictionary<string, ParameterInstance.Data>();
        }

        internal Data data;

        public bool isValid()
        {
            return data != null;
        }

        public RESULT start()
        {
            if (data == null)
                return RESULT.ERR_INVALID_HANDLE;
            data.playing = true;
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            if (data == null)
                return RESULT.ERR_INVALID_HANDLE;
            data.playing = false;
            return RESULT.OK;
        }

        public RESULT release()
        {
            // Release frees nothing in this stub and the handle stays valid; in FMOD Studio the
            // instance is destroyed once it has stopped, and the handle then turns invalid.
            return data == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }

        public RESULT setPaused(bool paused)
        {
            if (data == null)
                return RESULT.ERR_INVALID_HANDLE;
            data.paused = paused;
            return RESULT.OK;
        }

        public RESULT getParameter(string name, out ParameterInstance instance)
        {
            instance = default(ParameterInstance);
            if (data == null || name == null)
                return RESULT.ERR_INVALID_HANDLE;
            // An unknown name quietly makes a new parameter here, whereas FMOD returns an error
            // for a parameter the event does not define.
            if (!data.parameters.TryGetValue(name, out ParameterInstance.Data parameter))
                data.parameters[name] = parameter = new ParameterInstance.Data();
            instance.data = parameter;
            return RESULT.OK;
        }
    }

    public struct ParameterInstance
    {
        internal sealed class Data
        {
            public float value;
        }

        internal Data data;

        public RESULT setValue(float value)
        {
            if (data == null)
                return RESULT.ERR_INVALID_HANDLE;
            data.value = value;
            return RESULT.OK;
        }
    }

    public struct Bus
    {
        internal sealed class Data
        {
            public bool mute;
        }

        internal Data data;

        public RESULT setMute(bool mute)
        {
            if (data == null)
                return RESULT.ERR_INVALID_HANDLE;
            data.mute = mute;
            return RESULT.OK;
        }
    }
}
