/*
 * An image declared in the XML configuration that names its parent container in BackgroundParent.
 * Attach looks that name up in the UI context and adds the image to the container if one is found;
 * otherwise Attach does nothing.
 */
using System.Xml.Serialization;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using UnityEngine;
using System.Xml.XPath;

namespace Evolution.IndianHunter.Preloader
{
    public class PreloadedImage : Image
    {   
        public string BackgroundParent
        {
            get;
            set;
        }
        
        public PreloadedImage(string name = null) : base(null)
        {
            TextureScaleMode = ScaleMode.ScaleAndCrop;
        }
        
        public void Attach()
        {
            IContainer parent = UIContext.Instance[BackgroundParent] as IContainer;
            
            if (parent != null)
            {
                parent.AddChild(this, 0);
            }
        }
    }
}
