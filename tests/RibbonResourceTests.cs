/*
 * Reads every public static property of RibbonResource except Culture, requires each to be
 * non-null, and checks that the two help icons are 16 and 32 pixels square.
 */
using System.Drawing;
using System.Reflection;
using Autodesk.RasterDesign.Ribbon;
using Xunit;

public class RibbonResourceTests
{
    [Fact]
    public void EveryStringAndIconResolvesAndTheHelpIconsHaveTheirSizes()
    {
        foreach (var property in typeof(RibbonResource).GetProperties(BindingFlags.Public | BindingFlags.Static))
            if (property.Name != nameof(RibbonResource.Culture))
                Assert.True(property.GetValue(null) != null, property.Name + " is null");

        Assert.Equal(new Size(16, 16), RibbonResource.AeciHelp16.Size);
        Assert.Equal(new Size(32, 32), RibbonResource.AeciHelp32.Size);
    }
}
