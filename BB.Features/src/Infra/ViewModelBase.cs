/*
 * Base view model with public Id and Name fields and a Clicked event that DoClick raises with this
 * instance.
 */
using System;

namespace BB.Features.Infra
{
    public abstract class ViewModelBase
    {
        public int Id;
        public string Name;
        /// <summary>
        /// Starts with an empty handler, so raising the event never needs a null check.
        /// </summary>
        public event Action<ViewModelBase> Clicked = _ => { };
        public void DoClick()
        {
            Clicked(this);
        }
    }
}
