/*
 * Creates quest views inside a container node from progressive data and returns them as an
 * enumerable.
 */
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views;
using Monosyne.Scene.V3;
using System.Collections.Generic;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
	internal interface IUnifiedProgressiveQuestViewsFactory
	{
		IEnumerable<IUnifiedProgressiveQuestView> CreateQuests(ContainerNode container, UnifiedProgressiveData data);
	}
}
