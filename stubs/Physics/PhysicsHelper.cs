// Stand-in for Spritehand's Physics Helper for Silverlight, which no package registry serves: only what
// Page.xaml.cs uses. The PhysicsController joins a Canvas, makes a body of each of its named shapes
// (a circle for an Ellipse, a box otherwise; static unless the shape's Tag is "Dynamic"), steps them on
// a timer with the Farseer stand-in, moves the shapes to their bodies, then raises TimerLoop.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Threading;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;

namespace Spritehand.FarseerHelper
{
    public class PhysicsSprite
    {
        internal readonly Shape Shape;

        public PhysicsSprite(Shape shape, Body body, Geom geom)
        {
            Shape = shape;
            BodyObject = body;
            GeometryObject = geom;
        }

        public Body BodyObject { get; private set; }
        public Geom GeometryObject { get; private set; }
    }

    public class PhysicsController : UserControl
    {
        public delegate void TimerLoopHandler(object source);

        private const int StepMilliseconds = 16;
        private readonly PhysicsSimulator simulator = new PhysicsSimulator();
        private readonly DispatcherTimer timer = new DispatcherTimer();

        public PhysicsController()
        {
            PhysicsObjects = new Dictionary<string, PhysicsSprite>();
        }

        public event TimerLoopHandler TimerLoop;

        public Dictionary<string, PhysicsSprite> PhysicsObjects { get; private set; }
        /// <summary>Kept for the real engine's broad phase; the stand-in tests every pair.</summary>
        public int GridCellSize { get; set; }
        public double RestitutionDefault { get; set; }
        public double GravityVertical { get; set; }
        /// <summary>While true nothing steps and TimerLoop is not raised.</summary>
        public bool PauseSimulation { get; set; }

        public void InitSimulation()
        {
            simulator.Gravity = new Vector2(0, (float)GravityVertical);
            foreach (UIElement child in ((Panel)Parent).Children)
            {
                Shape shape = child as Shape;
                if (shape == null || String.IsNullOrEmpty(shape.Name))
                    continue;
                Body body = new Body { IsStatic = !"Dynamic".Equals(shape.Tag) };
                body.Position = new Vector2((float)(Canvas.GetLeft(shape) + shape.Width / 2), (float)(Canvas.GetTop(shape) + shape.Height / 2));
                Geom geom = shape is Ellipse
                    ? GeomFactory.CreateCircleGeom(simulator, body, (float)shape.Width / 2)
                    : GeomFactory.CreateRectangleGeom(simulator, body, (float)shape.Width, (float)shape.Height);
                geom.RestitutionCoefficient = (float)RestitutionDefault;
                PhysicsObjects.Add(shape.Name, new PhysicsSprite(shape, body, geom));
            }
            timer.Interval = TimeSpan.FromMilliseconds(StepMilliseconds);
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (PauseSimulation)
                return;
            simulator.Update(StepMilliseconds / 1000f);
            foreach (PhysicsSprite sprite in PhysicsObjects.Values)
            {
                Canvas.SetLeft(sprite.Shape, sprite.BodyObject.Position.X - sprite.Shape.Width / 2);
                Canvas.SetTop(sprite.Shape, sprite.BodyObject.Position.Y - sprite.Shape.Height / 2);
            }
            if (TimerLoop != null)
                TimerLoop(this);
        }
    }
}
