using System;
using System.Collections.Generic;

namespace Lanvovio.Mobile
{
    /// <summary>
    /// Raised with the container, the child that was added or removed, and the child's index in
    /// that container.
    /// </summary>
    public delegate void ChildHandler(IContainer sender, object child, int index);

    /// <summary>
    /// Container
    /// </summary>
    public interface IContainer
    {
        /// <summary>
        /// Gets value indicating whether this instance has child components.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has child components; otherwise, <c>false</c>.
        /// </value>
        bool HasChildren { get; }

        /// <summary>
        /// Gets the count of child components.
        /// </summary>
        /// <value>
        /// The child component count.
        /// </value>
        int ChildCount { get; }

        /// <summary>
        /// Gets the child components array.
        /// </summary>
        /// <value>
        /// The child components array.
        /// </value>
        object[] Children { get; }

        /// <summary>
        /// Deletegate for a child was added.
        /// </summary>
        event ChildHandler ChildAdded;

        /// <summary>
        /// Delegate for a child was removed.
        /// </summary>
        event ChildHandler ChildRemoved;

        /// <summary>
        /// Determins whether specified child is part of this container.
        /// </summary>
        /// <param name="child">The child.</param>
        /// <returns>
        /// <c>true</c> if the specified child is part of this container; otherwise, <c>false</c>.
        /// </returns>
        bool HasChild(object child);

        /// <summary>
        /// Determines whether a specified child type is accepted by this container.
        /// </summary>
        /// <param name="child">The child.</param>
        /// <returns>
        /// <c>true</c> if specified child type is accepted; otherwise, <c>false</c>.
        /// </returns>
        bool AcceptsChild(object child);

        /// <summary>
        /// Adds the specified child component to the container.
        /// </summary>
        /// <param name="child">The child component.</param>
        /// <returns>
        /// <c>true</c> if component was successfull added; otherwise, <c>false</c>.
        /// </returns>
        bool AddChild(object child);

        /// <summary>
        /// Adds the specified child component to the container at a specified index.
        /// </summary>
        /// <param name="child">The child component.</param>
        /// <param name="index">The index.</param>
        /// <returns>
        /// <c>true</c> if component was successfull added; otherwise, <c>false</c>.
        /// </returns>
        bool AddChild(object child, int index);

        /// <summary>
        /// Removes the child component from this container.
        /// </summary>
        /// <param name="child">The child component.</param>
        /// <returns>
        /// <c>true</c> if component was removed; otherwise, <c>false</c>.
        /// </returns>
        bool RemoveChild(object child);

        /// <summary>
        /// Removes all components.
        /// </summary>
        /// <typeparam name="T">Components which should be removed</typeparam>
        /// <param name="dispose">if set to <c>true</c> all components will be disposed..</param>
        /// <returns>Returns all removed components</returns>
        IEnumerable<T> RemoveChilds<T>(bool dispose = false);
    }
}
