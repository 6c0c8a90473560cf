/*
 * Sends unsolicited responses down the host's pipe, one JSON line each, marked with IsPush so the
 * reader can tell them from replies. Until Initialize has stored both the writer and the caller's
 * lock object, SendPush drops messages silently. Writing under the shared lock keeps a push from
 * interleaving with other writes that take the same lock.
 */
using System.IO;
using MELVANOR.Hardware.RaySource.Comet.Messages;
using MELVANOR.Hardware.RaySource.Comet.Messages.Responses;

namespace MELVANOR.Hardware.RaySource.Comet.Host.Pipe
{
    /// <summary>
    /// 推送通知器。
    /// </summary>
    internal static class PushNotifier
    {
        private static StreamWriter _writer;
        private static object _writeLock;

        /// <summary>
        /// 初始化推送通道。
        /// </summary>
        public static void Initialize(StreamWriter writer, object writeLock)
        {
            _writer = writer;
            _writeLock = writeLock;
        }

        /// <summary>
        /// 发送推送消息。
        /// 设置 IsPush=true 后经写入锁写入 pipe。
        /// </summary>
        public static void SendPush(RaySourceResponse response)
        {
            if (_writer == null || _writeLock == null)
                return;

            response.IsPush = true;
            string json = MessageSerializer.Serialize(response);
            lock (_writeLock)
            {
                _writer.WriteLine(json);
            }
        }
    }
}
