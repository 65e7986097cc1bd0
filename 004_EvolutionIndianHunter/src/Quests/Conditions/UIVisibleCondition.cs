using System.Linq;
using Evolution.Quests;
using Evolution.Components.Character.Quests;
using Evolution.IndianHunter.GUI.Controls;
using UnityEngine;
using Lanvovio.Mobile;

namespace Evolution.IndianHunter.Quests.Conditions
{
    /// <summary>
    /// A condition determining whether the UI is currently shown or not
    /// </summary>
    class UIVisibleCondition : Condition
    {
        /// <summary>
        /// Set only in HideUI; holds the state inferred from the last click.
        /// </summary>
        bool UIVisible;

        private UIVisibilityConditionInfo _Info;
        /// <summary>
        /// The info representation from which this condition was created.
        /// </summary>
        public UIVisibilityConditionInfo Info
        {
            get { return _Info; }
            private set { _Info = value; }
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="UIVisibleCondition" /> class.
        /// </summary>
        /// <param name="context">The context this condition occurs in.</param>
        /// <param name="info">The info representation from which this
        /// condition is created.</param>
        public UIVisibleCondition(QuestContext context, UIVisibilityConditionInfo info)
            : base(context)
        {
            Info = info;
        }

        protected override void Start()
        {

            base.Start();
            Resume();
           

        }
        
         
        public void HideUI()
        {
            // Visibility is inferred from the texture currently on the hide-UI button, read on
            // each click.
            var texture = UIContext.Instance.GetComponent<IHButton>("hideuibutton").Texture;
            Debug.Log("UIVisibleConditionInfo::Start>> TextureName is " + texture.name);

            // Only the texture named "event1" counts as visible; any other name means hidden.
            if (texture.name == "event1") //normal
            {
                UIVisible = true;
            }
            else
                UIVisible = false;

            Debug.Log("UIVisibleConditionInfo::HideUI>> UI visible " + UIVisible.ToString());

            // A click ending on "event1" satisfies ShouldBeVisible true; any other texture
            // satisfies false.
            if (UIVisible == Info.ShouldBeVisible) //both true or both false
            {
                Completed = true;
            }
        }
        
    protected override void Stop()
        {
            Debug.Log("UIVisibleConditionInfo::Stop>> event listener gets unregistered");
            UIContext.Instance.GetComponent<IHButton>("hideuibutton").Click -= HideUI;
        }
        protected override void Pause()
        {
            Stop();
        }

        protected override void Resume()
        {
            // Only clicks on the hide-UI button are observed; visibility changed any other way
            // triggers no check.
            UIContext.Instance.GetComponent<IHButton>("hideuibutton").Click += HideUI;
        }
    }
}
