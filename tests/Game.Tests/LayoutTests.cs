/*
 * Loads a small UI from an XML layout, with the parser told which element names map to which
 * control types. Engine's frame and tap helpers then check placement under alignment, text lookup
 * through the language table, drawing, click handling, and scaling to a larger screen. A second
 * test checks how TouchManager hands touches to listeners by priority. The game and engine keep
 * their state in statics, so each test puts back what it changed in a finally block: screen size,
 * the created controls, the game's language, and the listeners.
 */
using System.IO;
using System.Linq;
using System.Text;
using Lanvovio;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LayoutTests
    {
        /// <summary>
        /// A behaviour written as a child element of a Button. Initialize hooks the button's Click
        /// event, and the counter is static so the test can read it without finding the instance.
        /// </summary>
        public class ClickCounter : BehaviourGenericBase<Button>
        {
            public static int Clicks;
            protected override void Initialize(Button target) { target.Click += () => Clicks++; }
            protected override void Deinitialize(Button target) { }
        }

        /// <summary>
        /// The box sits at 100,50 with size 400x300, so the right- and bottom-aligned 40x20 image
        /// lands at 100+400-40 = 460 and 50+300-20 = 330. The button covers 110 to 210 across and
        /// 60 to 100 down. Single quotes keep the literal readable; they are turned into double
        /// quotes before parsing.
        /// </summary>
        private const string Layout =
            "<UI>" +
            "<Container name='lt_box' Position='100;50' Size='400;300'>" +
            "<Image name='lt_img' Size='40;20' HAlign='Right' VAlign='Bottom'/>" +
            "<Button name='lt_btn' Position='10;10' Size='100;40'><ClickCounter/></Button>" +
            "<TextBlock name='lt_text' Position='0;100' Size='200;30' TextKey='LT_TITLE'/>" +
            "</Container>" +
            "<ScalableContainer name='lt_scaled' Size='1024;768' HAlign='Center' VAlign='Center'><Button name='lt_scaled_btn' Size='10;10'/></ScalableContainer>" +
            "</UI>";

        [Fact]
        public void LayoutPlacesDrawsAndClicksItsControls()
        {
            // A one-entry language table, so TextKey LT_TITLE resolves to "Hunting grounds". It
            // replaces the game's texts until the finally block reloads them.
            LanguageDictionary.GetInstance().LoadFromStream(new MemoryStream(Encoding.UTF8.GetBytes("LT_TITLE=Hunting grounds\n")));
            var ui = new GameObject("lt_ui", typeof(UIContainer)).GetComponent<UIContainer>();
            ui.LoadXml(new MemoryStream(Encoding.UTF8.GetBytes(Layout.Replace('\'', '"'))), p =>
            {
                p.RegisterType<Image>("Image");
                p.RegisterType<Button>("Button");
                p.RegisterType<TextBlock>("TextBlock");
                p.RegisterType<ClickCounter>("ClickCounter");
                p.RegisterType<ScalableContainer>("ScalableContainer");
            });
            try
            {
                // One frame lays out and draws the controls, filling Engine.GuiDraws for the
                // checks that follow.
                Engine.Frame();
                var image = (Image)UIContext.Instance["lt_img"];
                Assert.Equal(new Vector2(460, 330), image.GlobalPosition);
                Assert.Equal("Hunting grounds", ((TextBlock)UIContext.Instance["lt_text"]).Text);
                Assert.Single(Engine.GuiDraws, d => d.Kind == "Button" && d.ScreenRect.Contains(new Vector2(150, 80)));
                Assert.Single(Engine.GuiDraws, d => d.Text == "Hunting grounds");

                ClickCounter.Clicks = 0;
                // The point (300,300) is inside the box but outside the button's area, so the
                // count must stay 0.
                Engine.Tap(300, 300);
                Engine.Frame();
                Engine.Frame();
                Assert.Equal(0, ClickCounter.Clicks);
                Engine.Tap(150, 80);
                Engine.Frame();
                Engine.Frame();
                Engine.Frame();
                Assert.Equal(1, ClickCounter.Clicks);

                // A resize of the control or of its parent moves a right or bottom aligned control; a global position
                // set lands there, whichever way the control is aligned.
                image.Width = 60;
                // Widening the image to 60 keeps its right edge on the box's edge: 100+400-60 =
                // 440.
                Assert.Equal(new Vector2(440, 330), image.GlobalPosition);
                ((Control)UIContext.Instance["lt_box"]).Size = new Vector2(500, 300);
                // A box width of 500 moves the right-aligned image to 100+500-60 = 540.
                Assert.Equal(new Vector2(540, 330), image.GlobalPosition);
                image.GlobalPosition = new Vector2(500, 300);
                Assert.Equal(new Vector2(500, 300), image.GlobalPosition);
                var text = (TextBlock)UIContext.Instance["lt_text"];
                text.GlobalPosition = new Vector2(120, 160);
                // Setting a global position stores it relative to the box's origin: (120-100,
                // 160-50) = (20, 110).
                Assert.Equal(new Vector2(20, 110), text.Position);

                // Centred on a screen of twice the layout's height, the scaled layout fills the screen.
                Screen.width = 2048;
                // A screen of 2048x1536 is twice the 1024x768 layout, so the 10x10 button at the
                // layout's origin draws as 0,0,20,20.
                Screen.height = 1536;
                Engine.Frame();
                Assert.Contains(Engine.GuiDraws, d => d.Kind == "Button" && d.ScreenRect == new Rect(0, 0, 20, 20));
            }
            finally
            {
                // The screen goes back to 1024x768 for the tests that follow, and every named
                // control is disposed so its name is free in UIContext.
                Screen.width = 1024;
                Screen.height = 768;
                Object.DestroyImmediate(ui.gameObject);
                foreach (string name in new[] { "lt_box", "lt_img", "lt_btn", "lt_text", "lt_scaled", "lt_scaled_btn" })
                    ((Lanvovio.Mobile.Component)UIContext.Instance[name]).Dispose();
                // The game's texts back for the tests after this one.
                Evolution.EvoApplication.LoadLanguage(Evolution.IndianHunter.StateManager.Language);
            }
        }
    
        /// <summary>
        /// Claims touches left of x = 500 only, logs each phase it receives, and consumes the touch
        /// when Takes is set.
        /// </summary>
        private class Listener : ITouchListener
        {
            public int Priority { get; set; }
            public bool Takes;
            public string Log;
            public bool IsInRange(Touch touch) { return touch.position.x < 500; }
            public bool ProcessTouchInput(Touch touch) { Log += touch.phase + ";"; return Takes; }
        }

        [Fact]
        public void TouchManagerHandsTouchesOnByPriorityUntilOneTakesThem()
        {
            var low = new Listener { Priority = 1, Takes = true };
            var high = new Listener { Priority = 5, Takes = false };
            TouchManager.Instance.AddListener(low);
            TouchManager.Instance.AddListener(high);
            try
            {
                // Both listeners are in range. The priority-5 listener is asked first, declines,
                // and the touch reaches the priority-1 listener, which takes it; both log Began
                // and Ended. The tap at 900 is out of range for both and logs nothing.
                Engine.Tap(100, 100);
                Engine.Frame();
                Engine.Frame();
                Engine.Tap(900, 100);
                Engine.Frame();
                Engine.Frame();
                Assert.Equal("Began;Ended;", high.Log);
                Assert.Equal("Began;Ended;", low.Log);
                // Now the higher-priority listener takes the touch, so the lower one is never
                // asked. After one frame, only Began has arrived.
                high.Takes = true;
                Engine.Tap(100, 100);
                Engine.Frame();
                Assert.Equal("Began;Ended;Began;", high.Log);
                Assert.Equal("Began;Ended;", low.Log);
            }
            finally
            {
                TouchManager.Instance.RemoveListener(low);
                TouchManager.Instance.RemoveListener(high);
                // The last tap has only begun; one more frame, with no listeners left, lets it end
                // before the next test.
                Engine.Frame();
            }
        }
    }
}
