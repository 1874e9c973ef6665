/*
 * Creates the views a map needs. MapView, section and cloud views are built fresh on every call,
 * while label views and milestone views come from per-type object pools whose creation delegates
 * ask the UI factory for a new instance. Taking and returning come in pairs: a label taken through
 * one of the Take methods goes back through ReturnLabel, which picks the matching pool by the
 * view's runtime type, and milestones use their own take and return pair. Dispose disposes all
 * nine pools.
 */
using System;
using BB.App.Map.Views;
using BB.App.Map.Views.Labels;
using BB.Assets;
using Core.Utils;
using Monosyne;

namespace BB.App.Map.Assets
{
	internal class MapContentFactory : IMapContentFactory
	{
		private readonly Game _game;
		private readonly IUiFactory _factory;
		private readonly ObjectPool<IAchievementsView> _achievementsPool;
		private readonly ObjectPool<IAchievementsWithStarsView> _achievementsWithStarsPool;
		private readonly ObjectPool<ICollectionItemsProgressionAchievementsView> _collectionItemsProgressionAchievementsPool;
		private readonly ObjectPool<IBonusView> _bonusPool;
		private readonly ObjectPool<ITicketView> _ticketPool;
		private readonly ObjectPool<ILevelView> _levelPool;
		private readonly ObjectPool<ILockView> _lockPool;
		private readonly ObjectPool<IHighRollerView> _highRollerPool;
		private readonly ObjectPool<IMapMilestoneView> _mapMilestonePool;
		/// <summary>
		/// One lock guards all eight label pools, so label takes and returns run one at a time. The
		/// milestone pool is locked on the pool object instead, so milestone calls never wait on
		/// label calls.
		/// </summary>
		private readonly object _syncRoot = new object();

		public MapContentFactory(
			Game game,
			IUiFactory factory)
		{
			_game = game;
			_factory = factory;

			// Each delegate reads _factory, which the line above has already set, and asks it for
			// one new view of the pool's type.
			_achievementsPool = new ObjectPool<IAchievementsView>(
				() => _factory.Create<IAchievementsView>());
			_achievementsWithStarsPool = new ObjectPool<IAchievementsWithStarsView>(
				() => _factory.Create<IAchievementsWithStarsView>());
			_collectionItemsProgressionAchievementsPool = new ObjectPool<ICollectionItemsProgressionAchievementsView>(
				() => _factory.Create<ICollectionItemsProgressionAchievementsView>());
			_bonusPool = new ObjectPool<IBonusView>(
				() => _factory.Create<IBonusView>());
			_ticketPool = new ObjectPool<ITicketView>(
				() => _factory.Create<ITicketView>());
			_levelPool = new ObjectPool<ILevelView>(
				() => _factory.Create<ILevelView>());
			_lockPool = new ObjectPool<ILockView>(
				() => _factory.Create<ILockView>());
			_highRollerPool = new ObjectPool<IHighRollerView>(
				() => _factory.Create<IHighRollerView>());
			_mapMilestonePool = new ObjectPool<IMapMilestoneView>(
				() => _factory.Create<IMapMilestoneView>());
		}

		/// <summary>
		/// Not pooled: every call builds a new MapView from the game and the section size.
		/// </summary>
		public IMapView CreateMap(Size sectionSize)
		{
			return new MapView(_game, sectionSize);
		}

		public IMapSectionView CreateSection(string path)
		{
			return _factory.Create<IMapSectionView>(path);
		}

		public ICloudsView CreateClouds()
		{
			return _factory.Create<ICloudsView>(instant: true);
		}
		
		/// <summary>
		/// Each Take method hands out a pooled view while holding the shared label lock. The view
		/// belongs to the caller until it is handed back through ReturnLabel.
		/// </summary>
		public ILevelView TakeLevelLabel()
		{
			lock (_syncRoot)
			{
				return _levelPool.TakeOne();
			}
		}

		public ILockView TakeLockLabel()
		{
			lock (_syncRoot)
			{
				return _lockPool.TakeOne();
			}
		}

		public IAchievementsView TakeAchievementsLabel()
		{
			lock (_syncRoot)
			{
				return _achievementsPool.TakeOne();
			}
		}

		public IAchievementsWithStarsView TakeAchievementsWithStarsLabel()
		{
			lock (_syncRoot)
			{
				return _achievementsWithStarsPool.TakeOne();
			}
		}

		public ICollectionItemsProgressionAchievementsView TakeCollectionItemsProgressionAchievementsLabel()
		{
			lock (_syncRoot)
			{
				return _collectionItemsProgressionAchievementsPool.TakeOne();
			}
		}

		public IBonusView TakeBonusLabel()
		{
			lock (_syncRoot)
			{
				return _bonusPool.TakeOne();
			}
		}

		public ITicketView TakeTicketLabel()
		{
			lock (_syncRoot)
			{
				return _ticketPool.TakeOne();
			}
		}

		public IHighRollerView TakeHighRollerLabel()
		{
			lock (_syncRoot)
			{
				return _highRollerPool.TakeOne();
			}
		}
		
		/// <summary>
		/// Locks on the milestone pool itself, not on _syncRoot, and pairs only with
		/// ReturnMapMilestone.
		/// </summary>
		public IMapMilestoneView TakeMapMilestone()
		{
			lock (_mapMilestonePool)
			{
				return _mapMilestonePool.TakeOne();
			}
		}
		
		public void ReturnMapMilestone(IMapMilestoneView mapMilestoneView)
		{
			lock (_mapMilestonePool)
			{
				_mapMilestonePool.Return(mapMilestoneView);
			}
		}
		
		/// <summary>
		/// Sends the view back to the pool that matches its runtime type. A null label or a type
		/// with no matching case reaches the default branch and throws InvalidOperationException.
		/// </summary>
		public void ReturnLabel(ILabelView label)
		{
			lock (_syncRoot)
			{
				switch (label)
				{
					// Switch cases are tested in order, so a view that implements both
					// achievements interfaces goes to the with-stars pool, never to the plain one.
					case IAchievementsWithStarsView achievementsWithStars:
						_achievementsWithStarsPool.Return(achievementsWithStars);
						break;
					case IAchievementsView achievements:
						_achievementsPool.Return(achievements);
						break;
					case ICollectionItemsProgressionAchievementsView progressionAchievementsView:
						_collectionItemsProgressionAchievementsPool.Return(progressionAchievementsView);
						break;
					case IHighRollerView highRoller:
						// Clears the click handler before pooling, so the next caller to take this
						// view does not inherit the previous owner's action or the objects that
						// action captures.
						highRoller.ClickAction = null;
						_highRollerPool.Return(highRoller);
						break;
					case IBonusView bonus:
						bonus.ClickAction = null;
						_bonusPool.Return(bonus);
						break;
					case ITicketView ticket:
						_ticketPool.Return(ticket);
						break;
					case ILevelView level:
						_levelPool.Return(level);
						break;
					case ILockView lockView:
						_lockPool.Return(lockView);
						break;
					default:
						throw new InvalidOperationException();
				}
			}
		}

		/// <summary>
		/// Disposes every pool, including the milestone pool, without taking either lock.
		/// </summary>
		public void Dispose()
		{
			_achievementsPool.Dispose();
			_achievementsWithStarsPool.Dispose();
			_collectionItemsProgressionAchievementsPool.Dispose();
			_bonusPool.Dispose();
			_ticketPool.Dispose();
			_levelPool.Dispose();
			_lockPool.Dispose();
			_highRollerPool.Dispose();
			_mapMilestonePool.Dispose();
		}
	}
}
