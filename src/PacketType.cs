namespace DeformedSteelSpider
{
    /// <summary>
    /// 网络消息包类型。
    /// </summary>
    public enum PacketType
    {
        /// <summary>
        /// 未知的。
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// 客户端发往服务器的包。
        /// </summary>
        ClientToServer,

        /// <summary>
        /// 服务器发往客户端的包。
        /// </summary>
        ServerToClient,
    }
}
