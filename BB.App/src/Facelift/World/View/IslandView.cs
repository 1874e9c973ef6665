/*
 * Wraps one island's scene and reports clicks on its city buttons with the city's position on the
 * island. City containers are found by number, city_stm_0, city_stm_1 and on, stopping at the
 * first missing number. Clouds are placed in the island's clouds_0 container.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.World.View
{
    public class IslandView : UiControl, IIslandView
    {
        private readonly ContainerNode _cloudsContainer;

        public IslandView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            _cloudsContainer = rootNode.FindByIdAndVerify<ContainerNode>("clouds_0");
            InitializeCityClicks();
        }

        public event Action<IIslandView, int, Vector2D> CityClicked = (a, b, c) => { };

        public void AddClouds(ICloudsView clouds)
        {
            _cloudsContainer.AddChild(clouds);
        }

        public void RemoveClouds(ICloudsView clouds)
        {
            _cloudsContainer.RemoveChild(clouds);
        }

        /// <summary>
        /// Every city container found must hold a city_btn button, or the verifying lookup fails.
        /// </summary>
        private void InitializeCityClicks()
        {
            int index = 0;
            ContainerNode cityNode = GetCityNode(index);
            while (cityNode != null)
            {
                ButtonNode cityButtonNode = cityNode.FindByIdAndVerify<ButtonNode>("city_btn");
                // A copy per loop pass, so each handler keeps its own index instead of the final
                // shared counter value.
                int buttonIndex = index;
                // The click position is passed as zero.
                cityButtonNode.Clicked += () => CityClicked(this, buttonIndex, Vector2D.Zero);
                cityNode = GetCityNode(++index);
            }
        }

        private ContainerNode GetCityNode(int index)
        {
            return _rootNode.FindById<ContainerNode>($"city_stm_{index}");
        }
    }
}
