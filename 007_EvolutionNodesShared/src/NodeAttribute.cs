/*
 * Class-level attribute, applied at most once per class and not inherited by subclasses.
 */
using System;

namespace Evolution.Nodes.Shared
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class NodeAttribute : Attribute
    {
        /// <summary>
        /// Stays null unless set when the attribute is applied.
        /// </summary>
        string m_editorType = null;
        public String EditorType { get => m_editorType; set => m_editorType = value; }
    }
}
