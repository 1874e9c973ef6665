/*
 * Serializes any object to indented JSON for log output, with a four-space indent and
 * default-valued members left out. It writes into a string builder borrowed from
 * FixedStringBuilderPool and returned to the pool in finally.
 */
using System.IO;
using Newtonsoft.Json;
using System;
using XLog.Formatters;

namespace ApiCommunication.Utils
{
    public static class ObjectDumper
    {
        public static string Dump(object request)
        {
            int poolIndex;
            var objectDump = FixedStringBuilderPool.Get(out poolIndex);

            try
            {
                using (var writer = new StringWriter(objectDump))
                using (var jsonWriter = new JsonTextWriter(writer))
                {
                    jsonWriter.Formatting = Formatting.Indented;
                    jsonWriter.Indentation = 4;

                    var serializer = new JsonSerializer { DefaultValueHandling = DefaultValueHandling.Ignore };
                    serializer.Serialize(jsonWriter, request);
                }
                // The text is copied out here, before finally hands the builder back to the pool.
                return objectDump.ToString();
            }
            catch
            {
                // A serialization error, such as a self-referencing object graph, is swallowed and
                // replaced by a marker with the type name, so a failed dump does not propagate to
                // the logger.
                return $"!!! Object Dump failed !!! Type: {(request == null ? "null" : request.GetType().Name)}";
            }
            finally
            {
                FixedStringBuilderPool.Return(poolIndex, objectDump);
            }
        }
    }
}
