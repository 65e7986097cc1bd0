using System;

namespace Lanvovio.Mobile
{
    /// <summary>
    /// IComponent is the base interface for all components.
    /// </summary>
    public interface IComponent : IDisposable
    {
        /// <summary>
        /// Gets the name of the component which is unique for his parent.
        /// </summary>
        /// <value>
        /// The name of the component.
        /// </value>
        string Name { get; }

        /// <summary>
        /// Gets or sets the tag for this component. Tag is an arbitrary user data.
        /// </summary>
        object Tag { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IComponent"/> is enabled.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Updates the component based on the current state.
        /// </summary>
        void Update();
    }
}
