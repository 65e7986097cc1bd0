/*
 * Marks a component that can be given a Unity Texture.
 */
using UnityEngine;

namespace Lanvovio.Mobile
{
    public interface ITextureComponent
    {
        void SetTexture(Texture texture);
    }
}
