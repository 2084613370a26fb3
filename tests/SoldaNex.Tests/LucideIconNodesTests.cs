using SoldaNex;
using Xunit;

/// <summary>lucide-static's icon nodes turned into the one path each icon is drawn as.</summary>
public sealed class LucideIconNodesTests : IDisposable
{
    readonly string _file = Path.GetTempFileName();

    public void Dispose() => File.Delete(_file);

    [Fact]
    public void ShapesBecomeTheirOutlinesAndARelativeStartIsTakenFromTheOrigin()
    {
        File.WriteAllText(_file, """
            {"x":[["path",{"d":"M3 10h4"}],["path",{"d":"m2 16 4-4"}],
              ["circle",{"cx":"12","cy":"12","r":"1.5","fill":"currentColor"}],
              ["rect",{"x":"2","y":"5","width":"20","height":"14","rx":"2"}],
              ["line",{"x1":"1","y1":"2","x2":"3","y2":"4"}],["polyline",{"points":"15,9 18 9 18,11"}]]}
            """);

        Assert.Equal([("x", "M3 10h4 M0,0 m2 16 4-4 M10.5,12 A1.5,1.5 0 1 1 13.5,12 A1.5,1.5 0 1 1 10.5,12 Z " +
            "M4,5 H20 A2,2 0 0 1 22,7 V17 A2,2 0 0 1 20,19 H4 A2,2 0 0 1 2,17 V7 A2,2 0 0 1 4,5 Z " +
            "M1,2 L3,4 M15,9 L18,9 L18,11")], LucideIconNodes.Load(_file));
    }
}
