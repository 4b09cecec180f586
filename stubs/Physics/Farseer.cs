// Stand-in for the Farseer Physics Engine 2.x, which no package registry serves: only what Page.xaml.cs
// and the Physics Helper stand-in use. Circles and axis-aligned boxes; static bodies stay where they are
// put, dynamic circles fall under gravity, bounce with the average restitution of the two geometries and
// come to rest.
using System;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Mathematics
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float Length() { return (float)Math.Sqrt(X * X + Y * Y); }
        public static float Dot(Vector2 a, Vector2 b) { return a.X * b.X + a.Y * b.Y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
        public static Vector2 operator *(Vector2 a, float s) { return new Vector2(a.X * s, a.Y * s); }
    }
}

namespace FarseerGames.FarseerPhysics.Dynamics
{
    public class Body
    {
        /// <summary>Steps below RestSpeed in a row after which a body no longer Moves.</summary>
        private const int RestSteps = 20;
        private const float RestSpeed = 15;
        private Vector2 force;
        private int stillSteps;

        public Vector2 Position;
        public Vector2 LinearVelocity;
        public float Mass = 1;
        public bool IsStatic;

        public bool Moves { get { return stillSteps < RestSteps; } }

        public void ApplyForce(Vector2 amount) { force = force + amount; }

        internal void Integrate(Vector2 gravity, float dt)
        {
            LinearVelocity = LinearVelocity + (gravity + force * (1 / Mass)) * dt;
            force = new Vector2();
            Position = Position + LinearVelocity * dt;
        }

        internal void CountRest()
        {
            stillSteps = LinearVelocity.Length() < RestSpeed ? stillSteps + 1 : 0;
        }
    }
}

namespace FarseerGames.FarseerPhysics.Collisions
{
    public class Geom
    {
        /// <summary>Below this approach speed a contact stops the body instead of bouncing it.</summary>
        private const float BounceSpeed = 40;
        public readonly Body Body;
        /// <summary>A circle when above 0, else a box of HalfSize around the body's position.</summary>
        public readonly float Radius;
        public readonly Vector2 HalfSize;
        public float RestitutionCoefficient;

        public Geom(Body body, float radius, Vector2 halfSize)
        {
            Body = body;
            Radius = radius;
            HalfSize = halfSize;
        }

        public bool Collide(Vector2 point)
        {
            Vector2 d = point - Body.Position;
            return Radius > 0 ? d.Length() <= Radius : Math.Abs(d.X) <= HalfSize.X && Math.Abs(d.Y) <= HalfSize.Y;
        }

        /// <summary>Pushes this circle out of other and takes away its speed towards it.</summary>
        internal void Resolve(Geom other)
        {
            Vector2 p = Body.Position, q = other.Body.Position, closest = q;
            float reach = Radius + other.Radius;
            if (other.Radius <= 0)
            {
                closest = new Vector2(Math.Max(q.X - other.HalfSize.X, Math.Min(p.X, q.X + other.HalfSize.X)),
                                      Math.Max(q.Y - other.HalfSize.Y, Math.Min(p.Y, q.Y + other.HalfSize.Y)));
            }
            Vector2 d = p - closest;
            float distance = d.Length();
            if (distance >= reach || distance == 0)
                return;
            Vector2 normal = d * (1 / distance);
            Body.Position = p + normal * (reach - distance);
            float approach = Vector2.Dot(Body.LinearVelocity - other.Body.LinearVelocity, normal);
            if (approach >= 0)
                return;
            float restitution = -approach < BounceSpeed ? 0 : (RestitutionCoefficient + other.RestitutionCoefficient) / 2;
            Body.LinearVelocity = Body.LinearVelocity - normal * ((1 + restitution) * approach);
        }
    }
}

namespace FarseerGames.FarseerPhysics
{
    public class PhysicsSimulator
    {
        public Vector2 Gravity;
        internal readonly List<Geom> Geoms = new List<Geom>();

        public void Update(float dt)
        {
            foreach (Geom geom in Geoms)
                if (!geom.Body.IsStatic)
                    geom.Body.Integrate(Gravity, dt);
            // A few passes settle a circle that touches two geometries at once.
            for (int pass = 0; pass < 3; pass++)
                foreach (Geom geom in Geoms)
                    if (!geom.Body.IsStatic && geom.Radius > 0)
                        foreach (Geom other in Geoms)
                            if (other.Body != geom.Body)
                                geom.Resolve(other);
            foreach (Geom geom in Geoms)
                geom.Body.CountRest();
        }
    }
}

namespace FarseerGames.FarseerPhysics.Factories
{
    public static class GeomFactory
    {
        public static Geom CreateCircleGeom(PhysicsSimulator simulator, Body body, float radius)
        {
            return Add(simulator, new Geom(body, radius, new Vector2()));
        }

        public static Geom CreateRectangleGeom(PhysicsSimulator simulator, Body body, float width, float height)
        {
            return Add(simulator, new Geom(body, 0, new Vector2(width / 2, height / 2)));
        }

        private static Geom Add(PhysicsSimulator simulator, Geom geom)
        {
            simulator.Geoms.Add(geom);
            return geom;
        }
    }
}
