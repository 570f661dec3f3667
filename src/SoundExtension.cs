using GameFramework;
using GameFramework.DataTable;
using GameFramework.Sound;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    /// <summary>
    /// 声音扩展方法。音乐和界面音效查表取资源名，普通音效按编号取 Sounds/{编号}.mp3 或 .wav。
    /// </summary>
    public static class SoundExtension
    {
        /// <summary>
        /// 当前音乐的序列号，没有播放音乐时为 0。
        /// </summary>
        private static int s_MusicSerialId = 0;

        public static int PlayMusic(this SoundComponent soundComponent, int musicId)
        {
            // 同一时间只播放一首音乐
            soundComponent.StopMusic();

            IDataTable<DRMusic> dtMusic = GameEntry.DataTable.GetDataTable<DRMusic>();
            DRMusic drMusic = dtMusic.GetDataRow(musicId);
            if (drMusic == null)
            {
                Log.Warning("Can not load music '{0}' from data table.", musicId.ToString());
                return 0;
            }

            PlaySoundParams playSoundParams = new PlaySoundParams
            {
                Priority = 64,
                Loop = true,
                VolumeInSoundGroup = 1f,
            };
            s_MusicSerialId = soundComponent.PlaySound(AssetUtility.GetMusicAsset(drMusic.AssetName), "Music", 64, playSoundParams);
            return s_MusicSerialId;
        }

        public static void StopMusic(this SoundComponent soundComponent)
        {
            if (s_MusicSerialId == 0)
            {
                return;
            }

            soundComponent.StopSound(s_MusicSerialId);
            s_MusicSerialId = 0;
        }

        public static int PlayUISound(this SoundComponent soundComponent, int uiSoundId)
        {
            IDataTable<DRUISound> dtUISound = GameEntry.DataTable.GetDataTable<DRUISound>();
            DRUISound drUISound = dtUISound.GetDataRow(uiSoundId);
            if (drUISound == null)
            {
                Log.Warning("Can not load UI sound '{0}' from data table.", uiSoundId.ToString());
                return 0;
            }

            PlaySoundParams playSoundParams = new PlaySoundParams
            {
                Priority = drUISound.Priority,
                Loop = false,
                VolumeInSoundGroup = drUISound.Volume,
            };
            return soundComponent.PlaySound(AssetUtility.GetUISoundAsset(drUISound.AssetName), "UISound", drUISound.Priority, playSoundParams);
        }

        public static int PlaySoundMp3(this SoundComponent soundComponent, int soundId)
        {
            return PlaySound(soundComponent, soundId + ".mp3", null);
        }

        /// <summary>
        /// bindingEntity 标明发声的实体；声音组件只按声音组播放，不跟随实体位置。
        /// </summary>
        public static int PlaySoundWav(this SoundComponent soundComponent, int soundId, Entity bindingEntity = null, object userData = null)
        {
            return PlaySound(soundComponent, soundId + ".wav", userData);
        }

        public static void SetVolume(this SoundComponent soundComponent, string soundGroupName, float volume)
        {
            ISoundGroup soundGroup = soundComponent.GetSoundGroup(soundGroupName);
            soundGroup.Volume = volume;
        }

        private static int PlaySound(SoundComponent soundComponent, string soundAssetName, object userData)
        {
            PlaySoundParams playSoundParams = new PlaySoundParams
            {
                Priority = 0,
                Loop = false,
                VolumeInSoundGroup = 1f,
            };
            return soundComponent.PlaySound(AssetUtility.GetSoundAsset(soundAssetName), "Sound", 0, playSoundParams, userData);
        }
    }
}
