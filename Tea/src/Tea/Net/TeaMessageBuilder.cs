/*
 * Packs a user ID, a header and a batch of events into the message object that EventUploader
 * sends.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Tea.Net
{
    /// <summary>
    /// TEA入参消息类
    /// </summary>
    public static class TeaMessageBuilder
    {
        /// <summary>
        /// 构建TEA消息请求类
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="teaHeader"></param>
        /// <param name="teaEvents"></param>
        /// <returns></returns>
        public static ITeaMessage Build(string uid, ITeaHeader teaHeader, ICollection<ITeaEvent> teaEvents)
        {
            // The header object passed in is used directly, so every message built with the same
            // header shares one instance, and the user ID is handed to TeaUser unchanged.
            return new TeaMessage()
            {
                Headers = teaHeader,
                Events = teaEvents,
                User = new TeaUser(uid)
            };
        }
    }
}
