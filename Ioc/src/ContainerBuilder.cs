/*
 * Holds the registration records that a concrete builder's Build override works from.
 */
using System.Collections.Generic;

namespace Ioc
{
    public abstract class ContainerBuilder
	{
        protected internal List<RegistrationInfo> Registrations = new List<RegistrationInfo>();

        public abstract void Build();
	}
}
