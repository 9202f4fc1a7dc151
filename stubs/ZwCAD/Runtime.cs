// Stand-in for the CAD host's .NET API (ZwSoft.ZwCAD.*), which cannot be had here. It holds only
// the members that the plug-in calls, plus the few that the host example (stubs/Host) uses to
// play the host's part. Drawings are kept in memory.
using System;

namespace ZwSoft.ZwCAD.Runtime
{
    /// <summary>Marks a static method as the command of the given global name.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public string GlobalName { get; }
    }

    /// <summary>The start class of a plug-in: the host calls Initialize on load and Terminate on exit.</summary>
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    /// <summary>The host's own exception.</summary>
    public class Exception : System.Exception
    {
        public Exception(string message) : base(message) { }
    }
}

namespace ZwSoft.ZwCAD.Geometry
{
    public struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public override string ToString() => $"({X},{Y},{Z})";
    }
}

namespace ZwSoft.ZwCAD.GraphicsInterface
{
    /// <summary>What can be drawn; every database object is one.</summary>
    public abstract class Drawable
    {
    }
}
