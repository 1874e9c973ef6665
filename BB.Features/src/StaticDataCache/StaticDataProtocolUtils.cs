/*
 * Fingerprints the shape of StaticDataDto. It walks the declared fields recursively into an
 * indented text description and MD5-hashes that text, so renaming a field or changing a field's
 * type gives a different hash. The hash is computed once and then kept in a static field.
 * Computing it is timed, and the structure text is logged at debug level.
 */
using System;
using System.Reflection;
using System.Text;
using BB.Features.Communication.StaticData.Model;
using BB.Features.Communication.Utils;
using BB.Utils;
using Core.Utils;
using XLog;

// ReSharper disable VariableHidesOuterVariable

namespace BB.Features.StaticDataCache
{
	public static class StaticDataProtocolUtils
	{
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(StaticDataProtocolUtils));

		private static string _protocolHash;

		public static string GetProtocolHash()
		{
			if (_protocolHash.IsNullOrEmpty())
			{
				using (StopwatchHelper.Profile("Static Data generate hash", msg => Log.Trace(msg)))
				{
					var structString = TraceTypeStructure(typeof(StaticDataDto));
					Log.Debug(structString);
					_protocolHash = MD5.Hash(structString);
				}
			}

			return _protocolHash;
		}

		private static string TraceTypeStructure(Type type, int depth = 0)
		{
			// Types in the System namespace, such as Int32 or String, are written by name only and
			// end the recursion.
			if (type.Namespace == "System")
			{
				return type.Name;
			}

			StringBuilder sb = new StringBuilder();
			sb.Append(type.Name);
			sb.Append('{');
			// DeclaredFields excludes inherited fields, so only fields declared on each type
			// itself contribute to the hash.
			foreach (var fieldInfo in type.GetTypeInfo().DeclaredFields)
			{
				sb.Append(StringConstants.NewLine);
				sb.Append(GetPrefix(depth));
				sb.Append(fieldInfo.Name);
				sb.Append(':');
				// Arrays are traced through their element type. For example, an int[] field named
				// ids becomes "ids:ArrayOf:Int32".
				if (fieldInfo.FieldType.IsArray)
				{
					sb.Append("ArrayOf:");
					sb.Append(TraceTypeStructure(fieldInfo.FieldType.GetElementType(), depth + 1));
				}
				else if (fieldInfo.FieldType.IsConstructedGenericType)
				{
					sb.Append(fieldInfo.FieldType.Name);
					sb.Append('<');
					var typeArguments = fieldInfo.FieldType.GenericTypeArguments;
					var isFirstArgument = true;
					foreach (var argument in typeArguments)
					{
						if (!isFirstArgument)
						{
							sb.Append(", ");
						}

						sb.Append(TraceTypeStructure(argument, depth + 1));
						isFirstArgument = false;
					}

					sb.Append('>');
				}
				else if (fieldInfo.FieldType.IsClass)
				{
					sb.Append(TraceTypeStructure(fieldInfo.FieldType, depth + 1));
				}
				else
				{
					sb.Append(fieldInfo.FieldType.Name);
				}
			}

			sb.Append('}');
			return sb.ToString();
		}

		private static string GetPrefix(int depth)
		{
			// Indents nested fields with one tab per depth level; top-level fields get no prefix.
			return depth == 0 ? string.Empty : new string('\t', depth);
		}
	}
}
