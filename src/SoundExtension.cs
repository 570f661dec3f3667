/*
 * Extension methods on SoundComponent that turn game sound IDs into asset names and play them in
 * the "Music", "UISound" or "Sound" group. Every play call goes through PlaySound, which packs
 * priority, loop and group volume into PlaySoundParams and returns the framework's serial ID. A
 * missing music or UI sound row yields 0 with a warning. PlayMusic and StopMusic share the current
 * music's serial ID through one static field.
 */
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

            // A missing row returns 0 after the old music has already stopped, so an unknown ID
            // leaves silence.
            DRMusic drMusic = GetDataRow<DRMusic>(musicId, "music");
            if (drMusic == null)
            {
                return 0;
            }

            // Music plays at priority 64 and loops; the stored ID is what StopMusic later stops.
            s_MusicSerialId = PlaySound(soundComponent, AssetUtility.GetMusicAsset(drMusic.AssetName), "Music", 64, true, 1f, null);
            return s_MusicSerialId;
        }

        public static void StopMusic(this SoundComponent soundComponent)
        {
            if (s_MusicSerialId == 0)
            {
                return;
            }

            soundComponent.StopSound(s_MusicSerialId);
            // Zeroing marks that nothing is playing, so a second StopMusic call does nothing.
            s_MusicSerialId = 0;
        }

        public static int PlayUISound(this SoundComponent soundComponent, int uiSoundId)
        {
            DRUISound drUISound = GetDataRow<DRUISound>(uiSoundId, "UI sound");
            if (drUISound == null)
            {
                return 0;
            }

            return PlaySound(soundComponent, AssetUtility.GetUISoundAsset(drUISound.AssetName), "UISound", drUISound.Priority, false, drUISound.Volume, null);
        }

        public static int PlaySoundMp3(this SoundComponent soundComponent, int soundId)
        {
            // E.g. soundId 7 requests the asset built from "7.mp3" in the Sound group at priority
            // 0.
            return PlaySound(soundComponent, AssetUtility.GetSoundAsset(soundId + ".mp3"), "Sound", 0, false, 1f, null);
        }

        /// <summary>
        /// bindingEntity 标明发声的实体；声音组件只按声音组播放，不跟随实体位置。
        /// </summary>
        public static int PlaySoundWav(this SoundComponent soundComponent, int soundId, Entity bindingEntity = null, object userData = null)
        {
            // userData is passed on with the request.
            return PlaySound(soundComponent, AssetUtility.GetSoundAsset(soundId + ".wav"), "Sound", 0, false, 1f, userData);
        }

        public static void SetVolume(this SoundComponent soundComponent, string soundGroupName, float volume)
        {
            // Volume is set per group, so it affects every sound in it, e.g. all music for the
            // "Music" group.
            ISoundGroup soundGroup = soundComponent.GetSoundGroup(soundGroupName);
            soundGroup.Volume = volume;
        }

        private static T GetDataRow<T>(int id, string soundKind) where T : class, IDataRow
        {
            // Both sound tables share this lookup; soundKind only labels the warning.
            T dataRow = GameEntry.DataTable.GetDataTable<T>().GetDataRow(id);
            if (dataRow == null)
            {
                Log.Warning("Can not load {0} '{1}' from data table.", soundKind, id.ToString());
            }

            return dataRow;
        }

        private static int PlaySound(SoundComponent soundComponent, string soundAssetName, string soundGroupName, int priority, bool loop, float volumeInSoundGroup, object userData)
        {
            PlaySoundParams playSoundParams = new PlaySoundParams
            {
                Priority = priority,
                Loop = loop,
                VolumeInSoundGroup = volumeInSoundGroup,
            };
            // Priority is passed both as an argument and inside the params object.
            return soundComponent.PlaySound(soundAssetName, soundGroupName, priority, playSoundParams, userData);
        }
    }
}
