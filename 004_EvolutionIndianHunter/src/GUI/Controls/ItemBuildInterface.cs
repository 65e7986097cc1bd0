/*
 * Runs a drag-and-drop screen in which the player drops an item's build resources onto a picture
 * of that item in a set order. StartBuild checks the character's resources and then builds the
 * target button and one draggable icon per resource, with the icons laid out in shuffled order.
 * Each icon follows one touch finger or one mouse drag. When it is released over the target, it
 * asks NextItem whether it is the resource expected at the current index. A correct drop snaps the
 * icon onto the target and disables it, while a wrong drop sends every icon back and restarts the
 * sequence. After the last correct drop the item is built, and a click on the target closes the
 * screen; starting, cancelling and stopping are each sent as BUILD_ACTION messages to GAMEOBJECTS.
 */
using System;
using System.Linq;
using Lanvovio;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using Evolution.Common;
using Evolution.Components.Character;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.GUI.Utilities;
using Evolution.Data;
using Evolution.IndianHunter.Types;
using UnityEngine;
using Evolution.Quests;
using Evolution.Components.Character.Quests;

namespace Evolution.IndianHunter.GUI.Controls
{
    public class ItemBuildInterface : Container
    {

        /// <summary>
        /// Draggable icon for one build resource, which handles its own touch and mouse input and
        /// hands drops to the owning ItemBuildInterface.
        /// </summary>
        private class DragDropItem : Image, ITouchListener, IMouseListener, IPriorityItem
        {
            /// <summary>
            /// Distance from the item's top-left corner to the point where it was grabbed, so the
            /// icon does not jump under the pointer while dragged.
            /// </summary>
            private Vector2 _Offset;
            /// <summary>
            /// Taken after X and Y are set in the constructor; Reset moves the icon back here.
            /// </summary>
            private Vector2 _StartPosition;
            public int Priority
            {
                get
                {
                    return 1000;
                }
            }

            private ItemBuildInterface _Parent;
            private BuildResourceInfo _Item;

            public DragDropItem(ItemBuildInterface parent, BuildResourceInfo item, float x, float y)
                : base(null)
            {
                _Item = item;
                _Parent = parent;
                // Registers with both input paths; Dispose removes both registrations, so an icon
                // that is dropped from the UI without Dispose keeps receiving input.
                TouchManager.Instance.AddListener(this);
                TouchManager.Instance.AddMouseListener(this);
                
                
                Texture = ItemLibrary.LoadTexture(item.Item.IconLarge);
                Size = new Vector2(Texture.width, Texture.height);
                X = x;
                Y = y;
                _StartPosition = Position;
            }

            /// <summary>
            /// Shared by touch and mouse input: begin only records the grab offset, and every later
            /// call moves the icon; on end it also tests for a drop on the target.
            /// </summary>
            private bool proessInput(Vector2 position, bool begin, bool end)
            {
                if (begin)
                {
                    // Example: grabbed at (110,60) with the icon at (100,50) gives an offset of
                    // (10,10), so moving the pointer to (200,200) places the icon at (190,190).
                    _Offset = position - GlobalPosition;
                    return true;
                }
                else
                {
                    GlobalPosition = position - _Offset;
                    if (end)
                    {
                        // Because of the short-circuit, NextItem runs only for drops inside the
                        // target; a drop elsewhere leaves the icon where it was released without
                        // advancing or resetting the sequence.
                        if (_Parent._TargetImage.Contains(position) && _Parent.NextItem(_Item))
                        {
                            // BuildPosition is relative to the target image, so it is shifted by
                            // the target's global position to get where the icon is placed.
                            float x = _Item.BuildPosition.x + _Parent.TargetImage.GlobalPosition.x;
                            float y = _Item.BuildPosition.y + _Parent.TargetImage.GlobalPosition.y;

                            Position = new Vector2(x, y);
                            Enabled = false;
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// Claims a touch that begins inside an enabled icon, or any later phase of the finger
            /// it is already tracking.
            /// </summary>
            bool ITouchListener.IsInRange(Touch touch)
            {
                if (Enabled) 
                {
                    if (touch.phase == TouchPhase.Began && Contains(GetPosition(touch)))
                    {
                        Debug.Log("touch began. Item" + _Item.GetType().Name + "will be dragged");
                        return true;
                    }
                    else if (touch.fingerId == _LastFingerId && touch.phase != TouchPhase.Began)
                    {
                        Debug.Log("touch continued. Item" + _Item.GetType().Name + "will be dragged");
                        return true;
                    }
                }
                return false;
            }  

            /// <summary>
            /// A value of -1 means no finger is being tracked.
            /// </summary>
            private int _LastFingerId = -1;


            /// <summary>
            /// The mouseDrag flag keeps the icon in range after the cursor leaves its bounds
            /// mid-drag.
            /// </summary>
            bool IMouseListener.IsInRange(Vector2 position)
            {
                return Enabled && (mouseDrag || Contains(position));
            }

            private bool mouseDrag = false;
            bool IMouseListener.ProcessMouseInput(Vector2 position, bool begin, bool end)
            {
                if (begin)
                {
                    mouseDrag = true;
                    // The lock is held from press to release, and it is released in the same call
                    // when begin and end come together.
                    TouchManager.Instance.AddMouseLock(this);
                }
                if (end)
                {
                    mouseDrag = false;
                    TouchManager.Instance.RemoveMouseLock(this);
                }
                return proessInput(position, begin, end);
            }

            /// <summary>
            /// The first Began touch fixes the finger; while that finger is tracked, touches from
            /// other fingers return true but do nothing.
            /// </summary>
            bool ITouchListener.ProcessTouchInput(Touch touch)
            {
                if (_LastFingerId == -1)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        _LastFingerId = touch.fingerId;
                        proessInput(GetPosition(touch), true, false);
                    }
                    else return false;
                }
                else if(_LastFingerId == touch.fingerId)
                {
                    // Canceled ends the drag just like Ended, so an interrupted touch still runs
                    // the drop test at its last position.
                    bool end = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
                    proessInput(GetPosition(touch), false, end);
                    
                    if (end)
                    {
                        _LastFingerId = -1;
                    }
                }
                return true;
            }


            private Vector2 GetPosition(Touch touch)
            {
                // Converts Unity's bottom-left touch origin to the top-left GUI origin; on a
                // 768-pixel-high screen a touch at y=700 becomes y=68.
                return new Vector2(touch.position.x, Screen.height - touch.position.y);
            }


            /// <summary>
            /// Also re-enables icons that were already placed correctly, so a wrong drop undoes the
            /// whole sequence.
            /// </summary>
            internal void Reset()
            {
                Visible = true;
                Enabled = true;
                Position = _StartPosition;
            }


            public override void Dispose()
            {
                TouchManager.Instance.RemoveListener(this);
                TouchManager.Instance.RemoveMouseListener(this);
                base.Dispose();
            }
        } 
        /// <summary>
        /// Set by StartBuild and read by NextItem to check the order and to build the item.
        /// </summary>
        private ItemInfo _ItemToBuild;
        private ICharacter _BuildingCharacter;
        private IHButton _TargetImage;
        public IHButton TargetImage
        {
            get { return _TargetImage; }
            private set { _TargetImage = value; }
        }
        /// <summary>
        /// Position in the item's own BuildResources list of the resource the next correct drop
        /// must match.
        /// </summary>
        private int _CurrentIndex = 0;
        private DragDropItem[] _DragDropItems;
        /// <summary>
        /// Set after the last correct drop; until then, clicks on the target do nothing.
        /// </summary>
        private bool _BuildFinished;



        /// <summary>
        /// BuildTrigger looks this component up by the name passed here, and the screen starts
        /// hidden.
        /// </summary>
        public ItemBuildInterface()
            : base("STATIC:BuildInterface")
        {
            Visible = false;
            StateManager.LevelLoading += HandleLevelLoading;
        }

        public void HandleLevelLoading(Level level)
        {
            StopBuilding();
        }

        public override void Dispose()
        {
            if (_TargetImage != null)
            {
                _TargetImage.Click -= HandleButtonClick;
            }
            StateManager.LevelLoading -= HandleLevelLoading;
            base.Dispose();
        }

        /// <summary>
        /// Throws for items that have no build resources; returns false without showing anything
        /// when the character lacks them. The earlier UI is removed in either case.
        /// </summary>
        public bool StartBuild(ItemInfo item, ICharacter character)
        {
            RemoveChilds(true);
            if (!item.HasBuildResources) throw new InvalidOperationException("Item cannot be build");
            if (item.HasAllBuildResources(character))
            {
                _ItemToBuild = item;
                _BuildingCharacter = character;
                Visible = true;
                _CurrentIndex = 0;
                CreateBuildUI();
                _BuildFinished = false;
                new ActionData(this, "BUILD_ACTION", ActionState.Started, 
                    null).Send("GAMEOBJECTS");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Also runs on every level load, and always sends Cancelled, even if no build was open.
        /// </summary>
        public void StopBuilding()
        {
            Visible = false;
            RemoveChilds(true);
            new ActionData(this, "BUILD_ACTION", ActionState.Cancelled,
                null).Send("GAMEOBJECTS");
        }

        /// <summary>
        /// Builds a new target button on each call and subscribes its Click handler.
        /// </summary>
        private void CreateBuildUI()
        {
            AddChild(_TargetImage = new IHButton()
            {
                HAlign = HorizontalAlignment.Right,
                VAlign = VerticalAlignment.Bottom,
                Texture = ItemLibrary.LoadTexture(_ItemToBuild.IconLarge),
                Position = new Vector2(10, 0),
                Width = 512,
                Height = 384,
            });
            _TargetImage.Click += HandleButtonClick;

            // Only the display order is shuffled; NextItem still checks against the unshuffled
            // BuildResources list.
            var buildResources = _ItemToBuild.BuildResources.OrderBy(p => Guid.NewGuid()).ToArray();

            _DragDropItems = new DragDropItem[_ItemToBuild.BuildResources.Count];
            float y = 20;
            float x = 30;
            for (int i = 0; i < _DragDropItems.Length; i++)
            {
                AddChild(_DragDropItems[i] = new DragDropItem(this, buildResources[i], x, y));
                // Example: with icons 128 high on a 320-high screen, the first is placed at y=20
                // and the second at y=168, after which 316+128 exceeds 320, so the next icon
                // starts a new column at y=20, moved right by the icon width plus 30.
                y += _DragDropItems[i].Height + 20;

                //if screen full, start new column
                if (y + _DragDropItems[i].Height > Screen.height)
                {
                    x += _DragDropItems[i].Width + 30;
                    y = 20;
                }
            }
        }


        /// <summary>
        /// Clicks on the target are ignored until the build has finished. After that, a click
        /// closes the overlay and sends Stopped.
        /// </summary>
        private void HandleButtonClick()
        {
            if (_BuildFinished)
            {
                Visible = false;
                RemoveChilds(true);
                new ActionData(this, "BUILD_ACTION", ActionState.Stopped,
                    null).Send("GAMEOBJECTS");
            }
        }

        private bool isIPhoneVersion()
        {
            return Screen.height < 768;
        }


        /// <summary>
        /// Called only for drops inside the target. It returns whether the dropped resource is the
        /// one expected next, and it completes the build on the last correct one.
        /// </summary>
        internal bool NextItem(BuildResourceInfo item)
        {
            // The index advances before the result is used; on a mismatch it is set back to 0
            // below.
            bool result = _ItemToBuild.BuildResources[_CurrentIndex].Item == item.Item;
            _CurrentIndex++;
            if (result)
            {
                if (_CurrentIndex == _ItemToBuild.BuildResources.Count)
                {
                    _ItemToBuild.Build(_BuildingCharacter);
                    _BuildFinished = true;

                    // Adds the item's own icon at its IconPosition on top of the target, which
                    // shows the build as finished.
                    var itemTexture = new Lanvovio.Mobile.UI.Image() {
                            Position = _ItemToBuild.IconPosition,
                            Texture = _ItemToBuild.Icon,
                            Size = new Vector2(_ItemToBuild.Icon.width, _ItemToBuild.Icon.height)
                        };
                    
                    _TargetImage.AddChild(itemTexture);
                }
            }
            else
            {
                foreach (var c in _DragDropItems)
                {
                    c.Reset();
                }
                _CurrentIndex = 0;
            }
            return result;
        }

        #region make quests trigger item build menu and give quest item as query depending on target item
        /// <summary>
        /// Quest trigger data: a non-null item opens the build screen for it, and a null item
        /// closes the screen.
        /// </summary>
        public sealed class BuildTriggerInfo : TriggerInfo
        {
            public ItemInfo ItemToBuild 
            { 
                get; 
                private set; }
            public BuildTriggerInfo(ItemInfo itemToBuild = null)
            {
                this.ItemToBuild = itemToBuild;
            }

            protected override Trigger CreateConditionObject(QuestContext context)
            {
                return new BuildTrigger(context, this);
            }
        }
        public sealed class BuildTrigger : Trigger
        {
            public BuildTriggerInfo Info
            {
                get;
                private set;
            }

            public BuildTrigger(QuestContext context, BuildTriggerInfo info)
                : base(context)
            {
                this.Info = info;
            }

            /// <summary>
            /// StartBuild's return value is not checked, so a quest character who lacks the
            /// resources just sees no screen; an item without build resources throws.
            /// </summary>
            protected override void Execute()
            {
                ItemBuildInterface itemBuilder = UIContext.Instance.GetComponent<ItemBuildInterface>("STATIC:BuildInterface");
                if (Info.ItemToBuild != null)
                {
                    itemBuilder.StartBuild(Info.ItemToBuild, Context.Manager.Character);
                }
                else
                {
                    itemBuilder.StopBuilding();
                }
            }
        }
        #endregion
    }
}
