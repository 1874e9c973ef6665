/*
 * Maps a postcard type to controller parameters for a regular and bonus city pair, starting from
 * the city id in the given parameters. The first type is Bonus when that city is a bonus city.
 * Each type's parameters are built once by cloning the input and replacing the city id with the
 * regular or bonus city's id, and are then cached.
 */
using System;
using System.Collections.Generic;
using BB.Features.City;

namespace BB.Features.Postcard
{
    public class PostcardParametersResolver : IPostcardParametersResolver
    {
        private readonly PostcardController.Parameters _parameters;

        private readonly ICityFacade _cityFacade;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly Dictionary<PostcardType, PostcardController.Parameters> _postcardsParameters = 
            new Dictionary<PostcardType, PostcardController.Parameters>();

        public PostcardParametersResolver(Func<int, ICityFacade> cityFacadeFactory, PostcardController.Parameters parameters)
        {
            _parameters = parameters;
            _cityFacadeFactory = cityFacadeFactory;
            _cityFacade = cityFacadeFactory(parameters.CityConnectionSettings.CityId);
        }

        public PostcardType GetInitalPostcardType()
        {
            return _cityFacade.City.Bonus ? PostcardType.Bonus : PostcardType.Regular;
        }

        /// <summary>
        /// The cache returns the same instance every time, so changes a caller makes, such as
        /// UseHorizontalOpenAnimation, stay on it.
        /// </summary>
        public PostcardController.Parameters GetParameters(PostcardType type)
        {
            if (!_postcardsParameters.ContainsKey(type))
            {
                PostcardController.Parameters parameters = GetParametersForCurrentPostcardType(type);
                _postcardsParameters.Add(type, parameters);
            }
            return _postcardsParameters[type];
        }

        private PostcardController.Parameters GetParametersForCurrentPostcardType(PostcardType type)
        {
            ICityFacade facade = null;

            if (type == PostcardType.Regular)
            {
                // For example, if the starting city 7 is a bonus city whose parent is 3, Regular
                // uses a facade for 3 and Bonus uses the original facade for 7.
                facade = _cityFacade.City.Bonus ? _cityFacadeFactory(_cityFacade.City.ParentCityId) : _cityFacade;
            }
            else if(type == PostcardType.Bonus)
            {
                facade = _cityFacade.City.Bonus ? _cityFacade : _cityFacadeFactory(_cityFacade.City.ChildCityId);
            }
            if (facade != null)
            {
                return CreateParametersFromFacade(facade);
            }

            // This is reached only for a type other than Regular or Bonus.
            throw new ArgumentOutOfRangeException("type");
        }

        private PostcardController.Parameters CreateParametersFromFacade(ICityFacade facade)
        {
            // Cloning first keeps the caller's parameters and their settings unchanged.
            PostcardController.Parameters parameters = _parameters.Clone();
            parameters.CityConnectionSettings.CityId = facade.City.Id;
            return parameters;
        }
    }
}
