/*
 * Base for serializable component descriptions: an ID fixed at construction plus name and
 * description texts tagged with Special attributes, and a readable ToString.
 */
using Evolution.Nodes.Shared;
using System;

namespace Evolution.Components {
  [Serializable()]
  public abstract class ComponentInfo {
    public uint ID { get; private set; }

    [Special(SpecialAttributeType.Description)]
    public string Description { get; set; }

    [Special(SpecialAttributeType.DescriptionShort)]
    public string ShortDescription { get; set; }

    [Special(SpecialAttributeType.Name)]
    public string Name { get; set; }

    public ComponentInfo(uint id) {
      ID = id;
    }

    /// <summary>
    /// ID has a private setter, so subclasses using this constructor get an ID of zero.
    /// </summary>
    protected ComponentInfo() {
    }

    public override string ToString() {
      // GetType gives the runtime subclass, not ComponentInfo.
      return string.Format("[ComponentInfo Type:{0} ID:{1} Name:{2} Description:{3}]", GetType(), ID, Name, Description);
    }
  }
}
