/*
 * Deserializes JSON into a runtime type with Newtonsoft.Json. It first asks the thread guard to
 * ensure the background thread type, passing an empty message.
 */
using System;
using ApiCommunication.Network;
using BB.Utils;
using Newtonsoft.Json;

namespace BB.Networking
{
	public class JsonFormatter : IDtoFormatter
    {
        private readonly IThreadGuard _threadGuard;

        public JsonFormatter(IThreadGuard threadGuard)
        {
            _threadGuard = threadGuard;
        }
        
        public object Deserialize(Type type, string strData)
        {
            _threadGuard.EnsureThread(ThreadGuard.ThreadType.Background, "");
            return JsonConvert.DeserializeObject(strData, type);
        }
    }
}
