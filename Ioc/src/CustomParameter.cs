/*
 * Parameter pairing a type with a callback that produces a value from an IContainer.
 */
using System;


namespace Ioc
{
	public class CustomParameter : Parameter
	{
		public readonly Type Type;
		public readonly Func<IContainer,object> ParameterResolver;

        public CustomParameter(Type type,Func<IContainer, object> parameterResolver)
		{
			Type = type;
			ParameterResolver = parameterResolver;
		}
	}
}
