namespace Core.Procedure
{
    /// <summary>
    /// 声音编号，对应 Sounds/{编号}.mp3 或 .wav。
    /// </summary>
    public enum SoundId
    {
        /// <summary>
        /// 攻击命中
        /// </summary>
        Attacked = 2,
    }
}
