/*
 * Wraps one new-ingredient model and relays its changes to the view. Assigning Model moves the
 * shuffle-availability subscription to the new model and raises IngredientModelUpdated, which the
 * view answers with a shuffle animation. The image path is computed on each read from the chef id
 * and ingredient id at medium size.
 */
using System;
using BB.Features.Chef.Common;
using Monosyne.Components;

namespace BB.Features.Chef.External.CollectIngredients.Common
{
    internal class ChefIngredientCollectedViewModel
    {
        private readonly Func<int, int, ChefResourceSize, string> _pathFunc;
        public event Action<ChefNewIngredientModel> IngredientModelUpdated = a => { };
        public event Action<bool> ShuffleAvailabilityChanged = a => { };
        private ChefNewIngredientModel _model;

        public ChefIngredientCollectedViewModel(ChefNewIngredientModel model, Func<int, int, ChefResourceSize, string> pathFunc)
        {
            Model = model;
            _pathFunc = pathFunc;
        }

        public string IngredientImagePath => _pathFunc(_model.ChefId, _model.PickedIngredientModel.IngredientId, ChefResourceSize.Medium);

        public long Amount => _model.PickedIngredientModel.Amount;

        /// <summary>
        /// The constructor also goes through this setter, so it raises IngredientModelUpdated; no
        /// view can have subscribed by then, so only the empty default handler runs.
        /// </summary>
        public ChefNewIngredientModel Model
        {
            get { return _model; }
            set
            {
                if (_model != null)
                {
                    _model.ShuffleAvailabilityChanged -= OnShuffleAvailabilityChanged;
                }

                _model = value;
                _model.ShuffleAvailabilityChanged += OnShuffleAvailabilityChanged;
                IngredientModelUpdated(value);
            }
        }

        private void OnShuffleAvailabilityChanged(bool shuffleAvailable)
        {
            ShuffleAvailabilityChanged(shuffleAvailable);
        }
    }
}
