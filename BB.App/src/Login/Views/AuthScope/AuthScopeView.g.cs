using Monosyne.Scene.V3;

namespace BB.App.Login.Views.AuthScope
{
    using IContentLoadContext = Monosyne.Scene.V3.IContentLoadContext;

    public partial class AuthScopeView
    {
        protected override void InitializeComponents()
        {
            #region  UI_context
            _tips_ph = _rootNode.FindById<ControlNode>("tips_ph");
            #endregion  UI_context

            base.InitializeComponents();
        }

    }
}
