using System.IO;
using System.IO.Pipes;
using System.Text;
using weldaVo.Work.RestServices;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Sends one message, as JSON, to the named pipe of a service of the current user.
    /// </summary>
    public class WIPCClient<T> : WIPC where T : WIPCMessageBase
    {
        private const int CONNECT_TIMEOUT_MS = 2000;

        protected override string FormulatePipeName(string id)
        {
            return GetUniquePipeNamePerUser(id);
        }

        public static void Send(string id, T message)
        {
            using (var client = new WIPCClient<T>())
            using (var pipe = new NamedPipeClientStream(".", client.FormulatePipeName(id), PipeDirection.Out))
            {
                pipe.Connect(CONNECT_TIMEOUT_MS);
                byte[] data = Encoding.UTF8.GetBytes(WRestJsonConvert.ToJsonString(message));
                pipe.Write(data, 0, data.Length);
                pipe.Flush();
            }
        }
    }
}
