using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SquareOpeningsTests
{
    static readonly FieldInfo ShapeField = typeof(TSSquare).GetField("_iType", BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>A TSSquare made through the engine with its rotating child. Its shape is private and set
    /// only by InitData (which needs the whole prefab), so Openings sets it by reflection.</summary>
    internal static TSSquare NewSquare()
    {
        var square = new GameObject("Square").AddComponent<TSSquare>();
        square.rotateSquare = new GameObject("Rotate");
        square.rotateSquare.transform.parent = square.transform;
        return square;
    }

    internal static bool[] Openings(TSSquare square, int shape, float z, out int rotation)
    {
        ShapeField.SetValue(square, shape);
        square.rotateSquare.transform.localEulerAngles = new Vector3(0, 0, z);
        return square.getOpenings(out rotation);
    }

    // Expected openings Top, Right, Bottom, Left; positive z turns counter-clockwise, so 90 gives table row 3.
    [Theory]
    [InlineData(0, 0, "FTTT", 0)] [InlineData(0, 90, "TTTF", 3)] [InlineData(0, 180, "TTFT", 2)] [InlineData(0, 270, "TFTT", 1)]
    [InlineData(1, 0, "FTFT", 0)] [InlineData(1, 90, "TFTF", 3)] [InlineData(1, 180, "FTFT", 2)] [InlineData(1, 270, "TFTF", 1)]
    [InlineData(2, 0, "FTTF", 0)] [InlineData(2, 90, "TTFF", 3)] [InlineData(2, 180, "TFFT", 2)] [InlineData(2, 270, "FFTT", 1)]
    [InlineData(3, 0, "TTTT", 0)] [InlineData(3, 90, "TTTT", 3)] [InlineData(3, 180, "TTTT", 2)] [InlineData(3, 270, "TTTT", 1)]
    [InlineData(4, 0, "FFTF", 0)] [InlineData(4, 90, "FTFF", 3)] [InlineData(4, 180, "TFFF", 2)] [InlineData(4, 270, "FFFT", 1)]
    [InlineData(5, 0, "FFTF", 0)] [InlineData(5, 90, "FTFF", 3)] [InlineData(5, 180, "TFFF", 2)] [InlineData(5, 270, "FFFT", 1)]
    public void OpeningsAtEachQuarterTurn(int shape, int z, string expected, int rotation)
    {
        Player.NewScene();
        bool[] open = Openings(NewSquare(), shape, z, out int rotate);
        Assert.Equal(expected, string.Concat(open.Select(o => o ? 'T' : 'F')));
        Assert.Equal(rotation, rotate);
    }
}
