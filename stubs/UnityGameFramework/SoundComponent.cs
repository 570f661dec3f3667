// Stand-in for Game Framework's sound component (UnityGameFramework.Runtime.SoundComponent, PlaySoundParams,
// sound groups): nothing is heard; each sound played is logged as "Sound <group>: <asset>" and kept until stopped.
using System.Collections.Generic;
using GameFramework.Sound;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class PlaySoundParams
    {
        public PlaySoundParams() { VolumeInSoundGroup = 1f; }
        public bool Loop { get; set; }
        public int Priority { get; set; }
        public float VolumeInSoundGroup { get; set; }
    }

    public sealed class SoundComponent : GameFrameworkComponent
    {
        private readonly Dictionary<string, SoundGroup> m_SoundGroups = new Dictionary<string, SoundGroup>();
        private readonly Dictionary<int, string> m_PlayingSounds = new Dictionary<int, string>();
        private int m_Serial;

        // Groups are made on demand.
        public ISoundGroup GetSoundGroup(string soundGroupName)
        {
            SoundGroup soundGroup;
            if (!m_SoundGroups.TryGetValue(soundGroupName, out soundGroup))
            {
                m_SoundGroups.Add(soundGroupName, soundGroup = new SoundGroup());
            }
            return soundGroup;
        }

        /// <summary>
        /// The clip loads at once, and a missing one returns 0 with a warning. The library instead
        /// returns a serial id straight away and reports a failed load through an event.
        /// </summary>
        public int PlaySound(string soundAssetName, string soundGroupName, int priority = 0, PlaySoundParams playSoundParams = null, object userData = null)
        {
            if (!(PlayerHost.LoadAsset(soundAssetName) is AudioClip))
            {
                GameFramework.Log.Warning("Can not load sound '{0}'.", soundAssetName);
                return 0;
            }
            int serialId = ++m_Serial;
            m_PlayingSounds.Add(serialId, soundAssetName);
            PlayerHost.Log(string.Format("Sound {0}: {1}{2}", soundGroupName, soundAssetName,
                playSoundParams != null && playSoundParams.Loop ? " (loop)" : string.Empty));
            return serialId;
        }

        public bool StopSound(int serialId)
        {
            string soundAssetName;
            if (!m_PlayingSounds.TryGetValue(serialId, out soundAssetName))
            {
                return false;
            }
            m_PlayingSounds.Remove(serialId);
            PlayerHost.Log("Sound stopped: " + soundAssetName);
            return true;
        }

        private sealed class SoundGroup : ISoundGroup
        {
            public SoundGroup() { Volume = 1f; }
            public float Volume { get; set; }
        }
    }
}
