using System.Xml.Serialization;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using Lanvovio.Mobile.UI.Converter;
using Evolution.Common;

namespace Evolution.IndianHunter.GUI.Controls
{
    /// <summary>
    /// Container that will be used to show only if a certain state is active.
    /// </summary>
    public class UIStateContainer : Container 
    {
        private UIState _uiState;

        public UIStateContainer(string name = null) : base(name)
        {
            // The event is static, so it holds this container alive until Dispose removes the
            // handler.
            StateManager.ActiveUIChanged += HandleActiveUIChanged;
            // Stays hidden until a state change names this container's state, even if that state
            // is already active when it is built.
            this.Visible = false;
        }

        /// <summary>
        /// The state to be active.
        /// </summary>
        [XmlTypeConverter(typeof(UIStateConverter))]
        public virtual UIState State
        {
            get { return _uiState; }
            set { _uiState = value; }
        }
        
        /// <summary>
        /// Handle state change.
        /// </summary>
        private void HandleActiveUIChanged(UIState oldState, UIState newState)
        {
            // Loads only when the state newly becomes active. A change from the active state to
            // itself loads nothing and leaves it visible.
            if (State == newState && State != oldState)
            {
                // Iterates over a copy, so children changed during loading don't break the loop.
                foreach (Control cont in _Children.ToArray())
                    cont.LoadAssets();
            }
            else if (State != newState)
            {
                // Runs on every change that doesn't activate this state, so children may be
                // unloaded again while already unloaded.
                foreach (Control cont in _Children.ToArray())
                    cont.UnLoadAssets();
            }
            this.Visible = State == newState;
        }

        /// <summary>
        /// Overrides the default unload - only defers to the base, as the children are unloaded
        /// when the state manager reports a state change.
        /// </summary>
        public override void UnLoadAssets()
        {
            base.UnLoadAssets();
        }

        /// <summary>
        /// Overrides the default load - only defers to the base, as the children are loaded
        /// when the state manager reports a state change.
        /// </summary>
        public override void LoadAssets()
        {
            base.LoadAssets();
        }
        
        /// <summary>
        /// Only draw if we are not hidden.
        /// </summary>
        protected override void DrawInternal()
        {
            if (this.Visible)
            {
                base.DrawInternal();
            }
        }
        
        protected override void UpdateInternal()
        {
            if (this.Visible)
            {
                base.UpdateInternal();
            }
        }

        /// <summary>
        /// Cleans up the object - removes it from the state manager.
        /// </summary>
        public override void Dispose()
        {
            StateManager.ActiveUIChanged -= HandleActiveUIChanged;
            base.Dispose();
        }
    }
}
